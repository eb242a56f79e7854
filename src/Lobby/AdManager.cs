using System;
using UnityEngine;

namespace Games.Lobby
{
    /// <summary>
    /// The lobby's ads for every game. No ad network is joined: a rewarded ad grants its reward at
    /// once by raising RewardSuccessful, and an interstitial is only logged, as the Bricks Breaker
    /// AdManager already does.
    /// </summary>
    public class AdManager : MonoBehaviour
    {
        public static AdManager instance;

        public event Action<GameMode> RewardSuccessful;

        private void Awake()
        {
            instance = this;
        }

        public void ShowRewardedAd(GameMode mode)
        {
            if (RewardSuccessful != null)
            {
                RewardSuccessful(mode);
            }
        }

        public void ShowInterstitial(GameMode mode)
        {
            Debug.Log("showing interstitial for " + mode);
        }
    }
}
