/*
 * Ad facade. AdsManager picks a concrete IAds at construction (Unity Ads on Android and iPhone, a
 * no-op implementation elsewhere) and forwards each call to it. Banner display is gated by the
 * profile's ads-off flag and a local shown flag. UnityAds shows interstitial and rewarded
 * placements and routes the rewarded result to stored callbacks. EmptyAds answers immediately, and
 * FyberAds does nothing and reports not ready.
 */
namespace Battle_Royale
{
    using System;
    using UnityEngine;
    using UnityEngine.Advertisements;

    public class AdsManager : IAdsManager
    {
        private IAds _currentAds;
        private bool _isBannerActived;

        /// <summary>
        /// Calling Initialize from the constructor guarantees _currentAds is set before any
        /// forwarding call. Calling it again swaps in a fresh implementation.
        /// </summary>
        public AdsManager()
        {
            Initialize();
        }

        public void Initialize()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    {
                        _currentAds = new UnityAds();
                        break;
                    }
                case RuntimePlatform.IPhonePlayer:
                    {
                        _currentAds = new UnityAds();
                        break;
                    }
                default:
                    {
                        _currentAds = new EmptyAds();
                        break;
                    }
            }
        }

        public void ShowNoSkip(Action callback){ _currentAds.ShowNoSkip(callback); }
        public void ShowRewarded(Action complete, Action cancel) { _currentAds.ShowRewarded(complete, cancel); }
        public bool IsReady() { return _currentAds.IsReady(); }
        public void RequestVideo(){ _currentAds.RequestRewardVideo(); }
        /// <summary>
        /// Forwards at most once until HideBanner resets the flag, and never while the profile has
        /// ads turned off; in that case the flag stays false.
        /// </summary>
        public void ShowBanner(){ if(!Boot.Data.Profile.adsOff && !_isBannerActived){ _isBannerActived = true; _currentAds.ShowBanner(); } }
        /// <summary>
        /// Always forwards and clears the flag, even if no banner was shown.
        /// </summary>
        public void HideBanner() { _isBannerActived = false; _currentAds.HideBanner(); }
        public void SetBannerWidth(int w) { _currentAds.SetBannerWidth(w); }
        public void SetBannerPosition(float x, float y) { _currentAds.SetBannerPosition(x,y); }
    }

    /// <summary>
    /// Fallback that reports ready and runs callbacks synchronously.
    /// </summary>
    public class EmptyAds : IAds
    {
        public void Initialize() {}

        public void ShowNoSkip(System.Action callback)
        {
            callback?.Invoke();
        }

        /// <summary>
        /// Invokes both callbacks in order, complete then cancel, so the caller sees success
        /// followed by cancellation.
        /// </summary>
        public void ShowRewarded(System.Action complete, System.Action cancel)
        {
            complete?.Invoke();
            cancel?.Invoke();
        }

        public bool IsReady(){ return true; }
        public void RequestRewardVideo(){ }
        public void ShowBanner(){ }
        public void HideBanner(){ }
        public void SetBannerWidth(int w){ }
        public void SetBannerPosition(float x, float y) { }
    }

    public class FyberAds : IAds
    {
        public FyberAds() {}
        public void Initialize(){}
        public void ShowNoSkip(System.Action callback) {}
        public void ShowRewarded(System.Action complete, System.Action cancel) {}
        /// <summary>
        /// Always false, and none of its show methods ever invoke their callbacks.
        /// </summary>
        public bool IsReady() { return false; }
        public void ShowBanner(){}
        public void HideBanner(){}
        public void SetBannerWidth(int w){}
        public void SetBannerPosition(float x, float y){ }

        #region Video Fields

        private Action _callBackCancel;
        private Action _callBack;
        private int _counter;

        private void RequestVideo()
        {
        }

        #endregion

        public void RequestRewardVideo()
        {
            RequestVideo();
        }
    }

    /// <summary>
    /// Unity Ads implementation that uses the "video" placement for interstitials and
    /// "rewardedVideo" for rewarded ads.
    /// </summary>
    public class UnityAds : IAds
    {
        private Action completeCB;
        private Action cancelCB;

        public bool IsReady()
        {
            return Advertisement.IsReady("rewardedVideo");
        }

        public void Initialize()
        {

        }

        /// <summary>
        /// The callback runs right after Show is requested, not when the ad closes, and it runs at
        /// once if the placement is not ready. Either way the caller continues without waiting for
        /// the ad.
        /// </summary>
        public void ShowNoSkip(System.Action callback)
        {
            Debug.Log("!!!!!!! ShowNoSkip");

            if (!Advertisement.IsReady("video"))
            {
                Debug.Log("!!!!!!! Not Ready " + Advertisement.GetPlacementState());
                callback();
                return;
            }

            Debug.Log("!!!!!!! Showing");

            Advertisement.Show("video");
            callback();
        }

        /// <summary>
        /// When the placement is not ready, only cancel runs. Otherwise the pair is stored and
        /// HandleShowResult decides which callback fires; a second call before the result arrives
        /// overwrites the stored pair.
        /// </summary>
        public void ShowRewarded(System.Action complete, System.Action cancel)
        {
            Debug.Log("!!!!!!! ShowRewarded");

            if (!Advertisement.IsReady("rewardedVideo"))
            {
                Debug.Log("!!!!!!! Not Ready " + Advertisement.GetPlacementState());
                cancel();
                return;
            }

            completeCB = complete;
            cancelCB = cancel;

            Debug.Log("!!!!!!! Showing");

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }

        public void RequestRewardVideo(){}
        public void ShowBanner() {}
        public void HideBanner() {}
        public void SetBannerWidth(int w){}
        public void SetBannerPosition(float x, float y) { }

        /// <summary>
        /// Copies and clears the stored callbacks before invoking them, so a callback that starts
        /// another rewarded ad can store its own pair without it being wiped. Finished runs
        /// complete; Skipped and Failed run cancel.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            var cb = completeCB;
            var cc = cancelCB;
            completeCB = null;
            cancelCB = null;

            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    cb?.Invoke();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    cc?.Invoke();
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    cc?.Invoke();
                    break;
            }
        }
    }
}
