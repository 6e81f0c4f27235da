/*
 * Test hooks for ads and dialogs. ShowInterstitial and ShowRewardVideo ask the ads manager for an
 * interstitial or a rewarded video and log whether it completed or failed. OnMessageDialogTouch
 * opens a native Android message dialog.
 */
using System;
using Pine.AdsProxy;
using Pine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TestAds : MonoBehaviour
{
    public static TestAds Intance;
    private void Awake()
    {
        Intance = this;
    }

    public void ShowInterstitial()
    {
        AdsManagerController.Instance.ShowAdsPopup(() =>
        {
            Debug.Log("<>===### Interstitial Complete");
        }, () =>
        {
            Debug.Log("<>===### Interstitial Failed");
        });
    }


    public void ShowRewardVideo()
    {
        // The reward amount and watched flag are passed in but only a log line is written.
        AdsManagerController.Instance.ShowRewardVideoAds((rewardAmount, isWatchedRewardVideo) =>
        {
            Debug.Log("<>==### ON VALIDATED REWARD");
        }, () =>
        {
            Debug.Log("<>==### ON REWARD VIDEO FAILED");
        });
    }



    public Text ShowMessageDialogText;

    public void OnMessageDialogTouch()
    {
        Debug.Log("<>==### SHOW NATIVE DIALOG: ");
        // The dialog callback writes a new random value between 0 and 1 into
        // ShowMessageDialogText, so each callback visibly changes the text.
        NativeAndroidDialogController.ShowNativeAndroidMessageDialog("TEST TITLE", "This content belong to FBI, you will be force if publish and produce without any permission. All info contact, please Call in 555-0100. \nWe are angel of love and fun. \nWorld Premier.", () => { ShowMessageDialogText.text = UnityEngine.Random.value.ToString(); });
    }
}
