using UnityEngine;
using UnityEngine.UI;
using AppsFlyerSDK;
using Beebyte.Obfuscator;
#if UNITY_IOS
using BayatGames.Unity.WebGLLib;
using UnityEngine.Apple.ReplayKit;
#elif UNITY_ANDROID
#endif

public class TestRecord : MonoBehaviour
{
    public RawImage _faceCame;
    private Texture2D _texture;
    public Texture _defaultText;
    public Text _text;

    private bool _isUseReplayKit;
    private bool _useReplay;
    private bool _hasRecord;

    private bool faceCamPermissionGranted;
    private bool startFaceCamWhenPermissionGranted;
}
