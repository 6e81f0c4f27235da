/*
 * Wraps the Tapdaq AdManager for interstitial and rewarded-video ads, and logs ad close and click
 * events to Firebase Analytics. Initialize starts the SDK and subscribes to its events. Each
 * handler is removed before it is added, so calling Initialize more than once does not register
 * duplicate handlers. Once the config loads, an interstitial is requested. Show calls store the
 * caller's callbacks in fields. OnAdClosed runs the completion callback and then clears it, and
 * reward validation passes the amount and validity to the stored reward callback. _isCloseAds
 * records that a rewarded video was closed.
 */
using Firebase.Analytics;
using System;
using Tapdaq;
using UnityEngine;
using UnityEngine.UI;

public class TapdaqAdsController : MonoBehaviour
{
    void OnApplicationPause(bool pauseStatus)
    {
        // Passes app pause and resume on to the SDK.
        AdManager.OnApplicationPause(pauseStatus);
    }

    string INTERSTITIAL_PLACEMENT_TAG = "main_menu";
    string REWARD_VIDEO_PLACEMENT_TAG = "reward_video";

    Action<float, bool> _OnRewardVideoValidated = null;
    Action _onShowAdComplete = null;
    Action _onShowAdFail = null;

    private bool _isCloseAds = false;
    public void Initialize()
    {
        Debug.Log("<>==### INIT TAPDAQ ADS ###==<>");

        AdManager.Init();
        TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
        TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;

        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        TDCallbacks.AdClosed -= OnAdClosed;
        TDCallbacks.AdClosed += OnAdClosed;
        TDCallbacks.AdClicked -= OnAdClicked;
        TDCallbacks.AdClicked += OnAdClicked;
    }

    private void OnAdClosed(TDAdEvent e)
    {
        if (e.IsRewardedVideoEvent())
        {
            // Only rewarded videos set the close flag. Other ad types still log the close and run
            // the completion callback.
            _isCloseAds = true;
            FirebaseAnalytics.LogEvent("Ad", "close_reward", e.adType);
        }
        FirebaseAnalytics.LogEvent("Ad", "close", e.adType);
        Debug.Log("<>==### OnAdClosed:" + e.adType + " " + e.IsRewardedVideoEvent());
        if (_onShowAdComplete != null)
        {
            _onShowAdComplete();
        }
        // Both callbacks are cleared after each close, so one close event runs a given completion
        // at most once.
        _onShowAdComplete   = null;
        _onShowAdFail       = null;
    }

    private void OnAdClicked(TDAdEvent e)
    {
        Debug.Log("<>==### OnAdClicked:" + e.adType);
        FirebaseAnalytics.LogEvent("Ad", "click", e.adType);
    }

    public void SetClose()
    {
        _isCloseAds = false;
    }

    public bool IsCloseAds()
    {
        return _isCloseAds;
    }

    public bool IsInterstitialReady()
    {
        return AdManager.IsInterstitialReady();
    }

    public void ShowInterstitial(Action onComplete, Action onFail)
    {
        Debug.Log("<>==### ShowInterstitial");
        // The callbacks are stored before showing, because completion comes later through
        // OnAdClosed.
        _onShowAdComplete   = onComplete;
        _onShowAdFail       = onFail;
        if (IsInterstitialReady())
        {
            AdManager.ShowInterstitial();
        }
        else
        {
            // Called directly when no ad is ready. The stored callbacks are cleared, so a later
            // close cannot run them.
            _onShowAdComplete   = null;
            _onShowAdFail       = null;
            if (onFail != null)
                onFail();
        }
    }

    public bool IsRewardVideoReady()
    {
        return AdManager.IsRewardedVideoReady();
    }

    public void ShowRewardVideo(Action<float, bool> onRewardVideoValidated)
    {
        _isCloseAds = false;
        if (_OnRewardVideoValidated != null)
        {
            // Clears any earlier reward callback, so a validation event cannot reach a caller from
            // a previous video.
            _OnRewardVideoValidated = null;
        }
        Debug.Log("<>==### ShowRewardVideo: ");

        // If no video is ready, nothing is shown and no callback is stored or called.
        if (IsRewardVideoReady())
        {
            _OnRewardVideoValidated = onRewardVideoValidated;
            AdManager.ShowRewardVideo();
        }
    }

    // You can optionally listen for the RewardVideoValidated event to award the users for watching Reward Videos.
    private void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        Debug.Log("<>==### I got " + videoReward.RewardAmount + " of "
            + videoReward.RewardName + "   tag=" + videoReward.Tag + " IsRewardValid " + videoReward.RewardValid
            + " CustomJson: " + videoReward.RewardJson);
        if (_OnRewardVideoValidated != null)
        {
            // Passes the reward amount and whether the SDK judged the reward valid.
            _OnRewardVideoValidated(videoReward.RewardAmount, videoReward.RewardValid);
        }
    }

    private void OnTapdaqConfigLoaded()
    {
        Debug.Log("<>==### OnTapdaqConfigLoaded");
        // The first interstitial load waits for the config, because loading is only requested
        // after the config has arrived.
        AdManager.LoadInterstitial();
    }

    public void LoadTapdaqAdsVideo()
    {
        AdManager.LoadRewardedVideo();
    }

    public void LoadTapdaqAdsPopup()
    {
        AdManager.LoadInterstitial();
    }
}
