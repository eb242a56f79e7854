/*
 * Provides one scene-wide ad controller that game code reaches through the static instance to
 * request and show ads and to grant rewards after a rewarded video. Awake sets that instance, and
 * Start requests an interstitial, then a rewarded video, then a banner. Rewards go through
 * GameManager flags: the extra-life flag is checked first and the coin flag second, and the
 * matching flag is cleared before its reward method is called. The handlers take (object,
 * EventArgs) so they fit standard event signatures, and besides the close handlers they only log.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Games.BricksBreaker
{
    public class AdManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so a later AdManager that wakes replaces any earlier one, and callers
        /// must not use it before Awake has run.
        /// </summary>
        public static AdManager instance;
        /// <summary>
        /// Ad unit ids per platform, set in the inspector; they default to empty strings.
        /// </summary>
        public string android_banner_id = string.Empty;
        public string ios_banner_id = string.Empty;

        public string android_interstitial_id = string.Empty;
        public string ios_interstitial_id = string.Empty;

        public string android_rewardedBasedVideo_ad = string.Empty;
        public string ios_rewardedBasedVieo_ad = string.Empty;
        private bool isRewarded;

        #region Unity lifecycle

        private void Awake()
        {
            instance = this;
        }

        public void Start()
        {
            RequestInterstitial();
            RequestRewardBasedVideo();

            RequestBanner();
        }

        #endregion

        #region reward

        public void RemoveRewardListener()
        {
        }

        void RequestBanner()
        {
        }

        /// <summary>
        /// Forwards to RequestRewardBasedVideo so either spelling requests the same ad.
        /// </summary>
        public void RequestRewardedBasedVideo()
        {
            RequestRewardBasedVideo();
        }

        public void RequestRewardBasedVideo()
        {
            string adUnitId = android_rewardedBasedVideo_ad;
          
        }

        /// <summary>
        /// If both flags are set, only the extra life is granted and the coin flag stays set for a
        /// later call. Clearing a flag before its reward method runs means a repeat call cannot
        /// grant the same reward twice.
        /// </summary>
        public void ShowRewardBasedVideo()
        {
            if (GameManager.instance.isExtraLifeRewarded)
            {
                GameManager.instance.isExtraLifeRewarded = false;
                GameManager.instance.RewardExtraLife();
            }
            else if (GameManager.instance.isCoinRewardedRequested)
            {
                GameManager.instance.isCoinRewardedRequested = false;
                GameManager.instance.RewardGetCoinsByWatchingVideo();
            }
        }

        public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            print("HandleRewardBasedVideoLoaded event received");
        }

        public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
        {
            print("HandleRewardBasedVideoOpened event received");
        }

        public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
        {
            print("HandleRewardBasedVideoStarted event received");
        }

        /// <summary>
        /// Grants the pending reward by the same rule as ShowRewardBasedVideo; isRewarded is only
        /// written to the log here.
        /// </summary>
        public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
        {
            Debug.Log("rewarded:" + isRewarded);

            if (GameManager.instance.isExtraLifeRewarded)
            {
                GameManager.instance.isExtraLifeRewarded = false;
                GameManager.instance.RewardExtraLife();
            }
            else if (GameManager.instance.isCoinRewardedRequested)
            {
                GameManager.instance.isCoinRewardedRequested = false;
                GameManager.instance.RewardGetCoinsByWatchingVideo();
            }
        }

        public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            print("HandleRewardBasedVideoLeftApplication event received");
        }



        #endregion

        #region interstitial

        public void RequestInterstitial()
        {
        }

        /// <summary>
        /// Runs ShowAd as a coroutine, which logs once and ends on the next frame.
        /// </summary>
        public void ShowInterstitial()
        {
            StartCoroutine(ShowAd());
        }

        IEnumerator ShowAd()
        {
            Debug.Log("showing interstitial");
            yield return null;
        }

        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            print("HandleInterstitialLoaded event received");
        }

        /// <summary>
        /// Requests a fresh interstitial as soon as one is closed, so the next ShowInterstitial has
        /// one to use.
        /// </summary>
        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            RequestInterstitial();
        }

        #endregion
    }
}
