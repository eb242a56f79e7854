// Stand-in for the ad mediation's manager: no ad network is reachable here, so a rewarded ad is
// ready unless a test switches rewardedLoaded off.
using UnityEngine;

public class MediationManager : MonoBehaviour
{
    public static MediationManager instance;
    public bool rewardedLoaded = true;

    private void Awake()
    {
        instance = this;
    }

    public bool IsRewardedLoaded()
    {
        return rewardedLoaded;
    }
}
