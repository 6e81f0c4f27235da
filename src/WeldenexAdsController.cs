/*
 * Requests an ad from a delivery server with a signed form post, and stores the parsed reply on
 * GameManagerConrol. InitWeldenexAds builds a plain string from the provider id, the device id, a
 * random 16-letter salt and the secret key. It hashes that string with SHA-256 into uppercase hex
 * and posts the provider id, device id, salt and hash, but not the key itself. On success the JSON
 * reply fills an AdsInfo and sets the completion flag. On error the problem is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Security = System.Security.Cryptography;
using UnityEngine.Networking;
using Newtonsoft.Json;

public class WeldenexAdsController : MonoBehaviour
{

    public static WeldenexAdsController Instance;

    string _url = "http://ads.example:8757/ads/v1/delivery";
    string _providerId = "YOUR_PROVIDER_ID";
    string _secretKey = "YOUR_SECRET_KEY";
    string _deviceId = "null";

    // Use this for initialization

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Set in Start. An InitWeldenexAds call before Start sends the initial value instead.
        _deviceId = SystemInfo.deviceUniqueIdentifier;
    }

    public void InitWeldenexAds()
    {
        string _salt = RandomString(16);
        // The plain string looks like "provider-id:P.device-id:D.SALT.KEY", and the server needs
        // the same layout to check the signature.
        string _plain = "provider-id:" + _providerId + ".device-id:" + _deviceId + "." + _salt + "." + _secretKey;
        string _sign = GenerateSHA256String(_plain);
        StartCoroutine(AdsRequest(_providerId, _deviceId, _salt, _secretKey, _sign));
    }

    IEnumerator AdsRequest(string providerId, string deviceId, string salt, string dbSecretKey, string sign)
    {
        WWWForm form = new WWWForm();

        form.AddField("provider-id", providerId);
        form.AddField("device-id", deviceId);
        form.AddField("salt", salt);
        form.AddField("sign", sign);

        Dictionary<string, string> headers = form.headers;
        // The content type is set explicitly on the headers that WWWForm provides.
        headers["Content-Type"] = "application/x-www-form-urlencoded";

        using WWW www = new WWW(_url, form.data, headers);

        yield return www;

        if (www.isDone)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("++++++++++ error: " + www.error);
            }
            else
            {
                // JsonUtility fills the AdsInfo fields by name, and fields missing from the reply
                // stay null.
                AdsInfo _json = JsonUtility.FromJson<AdsInfo>(www.text);
                if (_json != null)
                {
                    GameManagerConrol.Instance._adsInfo = _json;
                    // The flag is set only after _adsInfo is assigned, so a reader that sees the
                    // flag also finds the data.
                    GameManagerConrol.Instance._weldenexAdsComplete = true;
                }
            }
        }
    }

    private string RandomString(int lenght)
    {
        StringBuilder _str_build = new StringBuilder();

        using Security.RandomNumberGenerator random = Security.RandomNumberGenerator.Create();
        byte[] buffer = new byte[4];

        char letter;

        for (int i = 0; i < lenght; i++)
        {
            random.GetBytes(buffer);
            // Dividing a 32-bit value by 2^32 gives a number in [0, 1). Scaling by 26 and adding
            // 65 gives codes 65 to 90, which are 'A' to 'Z'. For example, a value of 2^31 gives
            // 0.5, then 78, which is 'N'.
            double flt = BitConverter.ToUInt32(buffer, 0) / 4294967296.0;
            int shift = Convert.ToInt32(Math.Floor(26 * flt + 65));
            letter = Convert.ToChar(shift);
            _str_build.Append(letter);
        }

        return _str_build.ToString();
    }

    public static string GenerateSHA256String(string inputString)
    {
        using Security.SHA256 sha256 = Security.SHA256.Create();

        byte[] bytes = Encoding.UTF8.GetBytes(inputString);
        byte[] hash = sha256.ComputeHash(bytes);

        return GetStringFromHash(hash);
    }

    private static string GetStringFromHash(byte[] hash)
    {
        StringBuilder result = new StringBuilder();

        for (int i = 0; i < hash.Length; i++)
        {
            // "X2" writes each byte as two uppercase hex digits, so a 32-byte SHA-256 hash becomes
            // 64 characters.
            result.Append(hash[i].ToString("X2"));
        }
        return result.ToString();
    }

    [Serializable]
    public class AdsInfo
    {
        public string id;
        public string title;
        public string link;
        public string description;
        public string icon;
        public string revision;
    }
}
