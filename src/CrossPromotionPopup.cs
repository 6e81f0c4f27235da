/*
 * Runs a cross-promotion popup and an icon button that advertise another app from a list of store
 * package ids. CheckAndLoad reads the id list, the banner and icon image lists and a show flag
 * from RemoteSettings. It drops ids whose app is already installed on the device, then picks one
 * of the rest at random. The chosen id's position in the original list selects the matching banner
 * and icon. OpenPopup and ClosePopup fade the CanvasGroup, and OnInstall opens the Android store
 * page for the chosen id. Both opening and the install click are logged to Firebase Analytics.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using Firebase.Analytics;
using System;

public class CrossPromotionPopup : MonoBehaviour
{
    public CanvasGroup AlphaCanvasGroup;
    public GameObject iconButton;
    public Image mainImage;

    public Image buttonCloseImage;
    public Image buttonInstallImage;

    public bool AvailableToShow = true;

    public string defaultStoreUrlList;
    public List<Sprite> defaultBannerList;
    public List<Sprite> defaultIconList;

    private string androidStoreUrl = "weldenex.game.riseofheroes";
    private string iosStoreUrl = "860507942";
    private string imageUrl = "default0";
    private string iconImageUrl = "default0";

    public static CrossPromotionPopup _this;
    public const string CROSS_PROMO_OPEN_KEY = "CROSS_PROMOTION_OPEN";
    public const string CROSS_PROMO_INSTALL_CLICK_KEY = "CROSS_PROMOTION_INSTALL_CLICK";

    void Start()
    {
        // Start hides both the popup and the icon, and the icon stays hidden until CheckAndLoad
        // turns it on.
        _this = this;
        this.gameObject.SetActive(false);
        iconButton.gameObject.SetActive(false);

        AvailableToShow     = true;
        // This overwrites whatever list was set in the Inspector.
        defaultStoreUrlList = "weldenex.game.riseofheroes,example.game.FrontierDefense";
    }

    public void OpenPopupFirstTime()
    {
        // Shows the popup only after the tutorial is complete and while no game is in play.
        if (SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete && !HudController.Instance._isPlayGame)
        {
            OpenPopup();
        }
    }

    public void OpenPopup()
    {
        if (AvailableToShow == false)
        {
            return;
        }
        this.gameObject.SetActive(true);

        AlphaCanvasGroup.DOFade(1, .5f);

        // The chosen package id is sent as the event parameter name, with the value 1.
        FirebaseAnalytics.LogEvent(CROSS_PROMO_OPEN_KEY, androidStoreUrl, 1);
    }

    public void ClosePopup()
    {
        // Deactivation waits for the fade's OnComplete, so the object stays active until the fade
        // has finished.
        var tweener = AlphaCanvasGroup.DOFade(0, 0.5f);
        tweener.OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public bool IsAppInstalled(string bundleID)
    {
        using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        // Android's getLaunchIntentForPackage returns null when the package is not installed. The
        // same null result is used when the call throws, so an exception counts as not installed.
        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.LogError("exception" + ex.Message);
        }

        if (launchIntent == null)
            return false;

        launchIntent.Dispose();
        return true;//if it is not null then it's installed
    }

    public void SetSpriteMainImage(string url)
    {
        // A value of "defaultN" picks entry N from defaultBannerList. For example, "default1"
        // gives index 1. If the suffix does not parse, TryParse leaves 0, so the first banner is
        // used. If N is out of range, the string falls through and is loaded as a URL.
        if(url.StartsWith("default"))
        {
            int _value = 0;
            int.TryParse(url.Replace("default", string.Empty), out _value);
            if (_value >= 0 && _value < defaultBannerList.Count)
            {
                mainImage.sprite = defaultBannerList[_value];
                return;
            }
        }

        if (!string.IsNullOrEmpty(url) && mainImage != null)
        {
            // The image loads through WWWHandler from the URL.
            WWWHandler._this.LoadUrlToImage(url, mainImage);
        }
    }

    public void SetSpriteIconImage(string url)
    {
        // Uses the same "defaultN" rule as SetSpriteMainImage, but with defaultIconList.
        if (url.StartsWith("default"))
        {
            int _value = 0;
            int.TryParse(url.Replace("default",string.Empty), out _value);
            if (_value >= 0 && _value < defaultIconList.Count)
            {
                iconButton.GetComponent<Image>().sprite = defaultIconList[_value];
                return;
            }
        }

        if (!string.IsNullOrEmpty(url) && iconButton != null)
        {
            WWWHandler._this.LoadUrlToImage(url, iconButton.GetComponent<Image>());
        }
    }

    public void RandomDefaultImage()
    {
        var index   = 0;
        var _value  = 0;
        // If the list is empty, _value stays 0, so default banner 0 and icon 0 are used and
        // androidStoreUrl keeps its current value.
        if (!string.IsNullOrEmpty(defaultStoreUrlList))
        {
            var appId = defaultStoreUrlList.Split(',');

            // Filters out installed apps but keeps each remaining id's original position. For the
            // list "a,b" with a installed, the available list is [b] and the position list is [1],
            // so banner 1 and icon 1 are used.
            List<string> availableAppId = new List<string>(appId.Length);
            List<int> indexOfAvailableApp = new List<int>(appId.Length);

            for (int i = 0; i < appId.Length; i++)
            {
                if (!IsAppInstalled(appId[i]))
                {
                    availableAppId.Add(appId[i]);
                    indexOfAvailableApp.Add(i);
                }
            }

            if (availableAppId.Count <= 0)
            {
                // Every listed app is already installed, so the popup is marked as not to be
                // shown.
                AvailableToShow = false;
                return;
            }

            // The upper bound is exclusive, so index runs from 0 to Count - 1.
            index           = UnityEngine.Random.RandomRange(0, availableAppId.Count);
            _value          = indexOfAvailableApp[index];
            androidStoreUrl = availableAppId[index];
        }

        // A missing banner or icon for that position leaves the current sprite as it is.
        if (this.defaultBannerList != null && defaultBannerList.Count > 0 && _value < defaultBannerList.Count)
        {
            mainImage.sprite = defaultBannerList[_value];
        }

        if (this.defaultIconList != null && defaultIconList.Count > 0 && _value < defaultIconList.Count)
        {
            iconButton.GetComponent<Image>().sprite = defaultIconList[_value];
        }
    }

    public void CheckAndLoad()
    {
        // The remote values fall back to the local defaults. The two image lists default to
        // "default0,default1", which map to the first two built-in sprites.
        string storeUrlList = RemoteSettings.GetString(RemoteConfigConstant.key_store_url_android, defaultStoreUrlList);
        imageUrl = RemoteSettings.GetString(RemoteConfigConstant.key_image_url_android, "default0,default1");
        iconImageUrl = RemoteSettings.GetString(RemoteConfigConstant.key_icon_url_android, "default0,default1");

        AvailableToShow = RemoteSettings.GetBool(RemoteConfigConstant.key_show_bool_android, true);

        if (AvailableToShow)
        {
            if (!string.IsNullOrEmpty(storeUrlList))
            {
                var appId = storeUrlList.Split(',');

                List<string> availableAppId = new List<string>(appId.Length);
                List<int> indexOfAvailableApp = new List<int>(appId.Length);

                for (int i = 0; i < appId.Length; i++)
                {
                    if (!IsAppInstalled(appId[i]))
                    {
                        availableAppId.Add(appId[i]);
                        indexOfAvailableApp.Add(i);
                    }
                }

                if (availableAppId.Count <= 0)
                {
                    AvailableToShow = false;
                    // Returning here leaves the icon button in whatever state it was already in.
                    return;
                }

                // value is the app's position in the full remote list, and it indexes the parallel
                // image lists.
                int index = UnityEngine.Random.Range(0, availableAppId.Count);
                int value = indexOfAvailableApp[index];
                androidStoreUrl = availableAppId[index];

                //Random image
                string urlImage = string.Empty;
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    var imageUrls = imageUrl.Split(',');
                    // If an image list is shorter than the app list, its first entry is used
                    // instead. For example, when value is 2 and there are 2 image URLs,
                    // imageUrls[0] is used.
                    if (value >= 0 && value < imageUrls.Length)
                    {
                        urlImage = imageUrls[value];
                    }
                    else
                    {
                        urlImage = imageUrls[0];
                    }
                }

                string urlIconImage = string.Empty;
                if (!string.IsNullOrEmpty(iconImageUrl))
                {
                    var imageUrls = iconImageUrl.Split(',');
                    if (value >= 0 && value < imageUrls.Length)
                    {
                        urlIconImage = imageUrls[value];
                    }
                    else
                    {
                        urlIconImage = imageUrls[0];
                    }
                }

                if (!string.IsNullOrEmpty(urlIconImage))
                {
                    SetSpriteIconImage(urlIconImage);
                }

                if (!string.IsNullOrEmpty(urlImage))
                {
                    SetSpriteMainImage(urlImage);
                }
            }
            else
            {
                //Random image
                RandomDefaultImage();
            }

            iconButton.gameObject.SetActive(true);
        }
        else
        {
            iconButton.gameObject.SetActive(false);
            // When the remote show flag is off, the icon is hidden and any open popup fades out.
            ClosePopup();
        }
    }

    public void GotoStoreIOS(string storeId)
    {
        Application.OpenURL("itms-apps://itunes.apple.com/app/id" + iosStoreUrl);
    }

    public void GotoStoreAndroid(string storeId)
    {
        // androidStoreUrl holds the package id picked by CheckAndLoad or RandomDefaultImage.
        Application.OpenURL("market://details?id=" + androidStoreUrl);
    }

    public void OnInstall()
    {
        GotoStoreAndroid(androidStoreUrl);
        FirebaseAnalytics.LogEvent(CROSS_PROMO_INSTALL_CLICK_KEY, androidStoreUrl, 1);
    }
}
