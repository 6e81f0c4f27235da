/*
 * Acts as a singleton front for interstitial and rewarded-video ads, and sends nearly every call
 * on to TapdaqAdsController. Interstitials and rewarded videos each have a load-or-show entry
 * point. If an ad is ready it is shown at once. Otherwise a coroutine asks for a load and polls
 * for up to 10 seconds of unscaled time, then either shows the ad or calls the caller's
 * AdsTimeOut. When nothing is ready at show time, onFail is called straight away. The ad callbacks
 * run later, from the Tapdaq events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pine.Unity
{
    public class AdsManagerController : MonoBehaviour
    {
        public static AdsManagerController Instance;
        public TapdaqAdsController TapdaqAds_GC;
        public UnityAdsController unityAds;

        private void Awake()
        {
            // The first instance survives scene loads, and any later copy destroys itself, so
            // Instance always refers to the one kept object.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void InitAds()
        {
            try
            {
                // Both setups share one try block, so if Tapdaq initialisation throws, Unity Ads
                // setup is skipped.
                TapdaqAds_GC.Initialize();
                unityAds.InitUnityAds();
            }
            catch (Exception ex)
            {
                Debug.LogError("Init Ads Error:" + ex);
            }
        }

        public bool IsHaveAdsPopup()
        {
            return TapdaqAds_GC.IsInterstitialReady();
        }

        public void ShowAdsPopup(Action onComplete, Action onFail)
        {
            Debug.Log("<>==### ShowAdsPopup: "+ TapdaqAds_GC.IsInterstitialReady());
            if (TapdaqAds_GC.IsInterstitialReady())
            {
                TapdaqAds_GC.ShowInterstitial(onComplete, onFail);
            }
            else
            {
                // onFail runs synchronously here, before ShowAdsPopup returns.
                onFail();
            }
        }

        public void LoadAdsPopup()
        {
            TapdaqAds_GC.LoadTapdaqAdsPopup();
        }

        public void LoadAdsPopup(Action AdsTimeOut, Action onComplete, Action onFail)
        {
            if (IsHaveAdsPopup())
            {
                // When an interstitial is already loaded, the ad is shown without the loading
                // overlay or the wait.
                ShowAdsPopup(onComplete, onFail);
                return;
            }
            StartCoroutine(WaitLoadingAdsPopup(AdsTimeOut, onComplete, onFail));
        }

        IEnumerator WaitLoadingAdsPopup(Action AdsTimeOut, Action onComplete, Action onFail)
        {
            // A loading overlay covers the wait for the interstitial.
            LoadingMini.Instance.SetInLoading(0.9f);
            TapdaqAds_GC.LoadTapdaqAdsPopup();
            // Each wait keeps its own timer in unscaled time, so a paused game (Time.timeScale 0)
            // still times out after 10 seconds.
            float timeOut = 0;
            while (!TapdaqAds_GC.IsInterstitialReady())
            {
                timeOut += Time.unscaledDeltaTime;
                if (timeOut >= 10)
                    break;
                yield return null;
            }
            LoadingMini.Instance.SetOutLoading();
            // Waits until the overlay has finished hiding, so the ad does not open over it.
            while (LoadingMini.Instance._isLoading)
            {
                yield return null;
            }
            
            if (TapdaqAds_GC.IsInterstitialReady())
            {
                ShowAdsPopup(onComplete, onFail);
            }
            else
            {
                // This is reached when no interstitial became ready within 10 seconds.
                AdsTimeOut();
            }
        }

        public bool HasVideoAds()
        {
            // HasUnityVideo always returns false, so this result is the Tapdaq reward video
            // readiness.
            return HasUnityVideo() || HasTapdaqVideo();
        }

        bool HasUnityVideo()
        {
            return false;
        }

        bool HasTapdaqVideo()
        {
            try
            {
                // Exceptions from the ad SDK are logged and treated as no video available.
                return TapdaqAds_GC.IsRewardVideoReady();
            }                
            catch (Exception ex)
            {
                Debug.LogError("HasTapdaqVideo Error:" + ex);
                return false;
            }
        }
        
        public bool IsCloseAds()
        {
            try
            {
                // Reports whether a rewarded video has closed since the flag was last reset by
                // SetCloseAds or ShowRewardVideo.
                return TapdaqAds_GC.IsCloseAds();
            }
            catch (Exception ex)
            {
                Debug.LogError("IsCloseAds Error:" + ex);
                return false;
            }
        }

        public void SetCloseAds()
        {
            try
            {
                TapdaqAds_GC.SetClose();
            }
            catch (Exception ex)
            {
                Debug.LogError("SetCloseAds Error:" + ex);
            }
        }

        public void ShowUnityVideoAds(Action<float, bool> onRewardVideoValidated, Action onFail)
        {
        }

        public void ShowRewardVideoAds(Action<float, bool> onRewardVideoValidated, Action onFail)
        {
            try
            {
                Debug.Log("<>==### Ads IsHasRewardVideo: " + TapdaqAds_GC.IsRewardVideoReady());
                if (HasTapdaqVideo())
                {
                    Debug.Log("<>==### Ads ShowRewardVideoAds: ");
                    // The reward callback gets the reward amount and validity later, from
                    // TapdaqAdsController's validation event.
                    TapdaqAds_GC.ShowRewardVideo(onRewardVideoValidated);
                }
                else
                {
                    onFail();
                }
            }
            catch (Exception ex)
            {
                // A failure while showing also reports back to the caller, so the caller is not
                // left waiting.
                onFail();
                Debug.LogError("ShowRewardVideoAds Error:" + ex);
            }
        }
        
        public void LoadVideoAds(Action AdsTimeOut, Action<float, bool> onRewardVideoValidated, Action onFail)
        {
            // Resets the close flag first, so IsCloseAds reflects only the video started by this
            // request.
            SetCloseAds();

            if (HasTapdaqVideo())
            {
                ShowRewardVideoAds(onRewardVideoValidated, onFail);
                return;
            }
            StartCoroutine(WaitLoadingAds(AdsTimeOut, onRewardVideoValidated, onFail));
        }

        IEnumerator WaitLoadingAds(Action AdsTimeOut, Action<float, bool> onRewardVideoValidated, Action onFail)
        {
            TapdaqAds_GC.LoadTapdaqAdsVideo();
            float timeOut = 0;
            // Same 10-second unscaled-time poll as the interstitial wait, but without the loading
            // overlay.
            while (!TapdaqAds_GC.IsRewardVideoReady())
            {
                timeOut += Time.unscaledDeltaTime;
                if (timeOut >= 10)
                    break;
                yield return null;
            }

            if (TapdaqAds_GC.IsRewardVideoReady())
            {
                ShowRewardVideoAds(onRewardVideoValidated, onFail);
            }
            else
            {
                AdsTimeOut();
            }
        }
    }
}
