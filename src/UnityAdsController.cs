/*
 * Holds Unity Ads game ids. InitUnityAds only changes an id equal to "-1" back to its initial
 * value and starts nothing else.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class UnityAdsController : MonoBehaviour
{
    public bool    TestMode     = false;
    public string  AppleID      = "YOUR_APPLE_GAME_ID";
    public string  GoogleID     = "YOUR_GOOGLE_GAME_ID";

    public void InitUnityAds()
    {
        if(AppleID.Equals("-1"))
        {
            AppleID = "YOUR_APPLE_GAME_ID";
        }

        if (GoogleID.Equals("-1"))
        {
            GoogleID = "YOUR_GOOGLE_GAME_ID";
        }
    }

}
