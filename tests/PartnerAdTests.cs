/*
 * Tests partner ads and the cross-promotion popup against a local AdServer that the constructor
 * puts in HTTP_PROXY. Dispose restores the earlier proxy and stops the server. xUnit builds a new
 * instance for each test, so each test gets its own server. Remote writes remote_settings.json
 * into the current persistentDataPath, so it must run after TestGame has picked the folder. The
 * tests cover an ad request that fails and then succeeds, sizing of the downloaded icon, choosing
 * the first package that is not installed from the remote or default lists, and the popup's fade
 * and switch-off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartnerAdTests : IDisposable
{
	readonly AdServer _server = new AdServer();
	/// <summary>
	/// The field initializer runs before the constructor body, so this holds the proxy from before
	/// the test.
	/// </summary>
	readonly string _proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");

	public PartnerAdTests() => Environment.SetEnvironmentVariable("HTTP_PROXY", _server.Url);

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("HTTP_PROXY", _proxy);
		_server.Dispose();
	}

	// Frames with real time between them, for answers over HTTP.
	static void Wait(Func<bool> until) => TestGame.Run(() => { Thread.Sleep(2); return until(); }, 2000);

	/// <summary>
	/// The show flag is always written. Store, image and icon lists are written only when store is
	/// not null, as comma lists matched by index.
	/// </summary>
	static void Remote(string store, string image = null, bool show = true)
	{
		var settings = new Dictionary<string, object> { { RemoteConfigConstant.key_show_bool_android, show } };
		if (store != null)
		{
			settings[RemoteConfigConstant.key_store_url_android] = store;
			settings[RemoteConfigConstant.key_image_url_android] = image;
			settings[RemoteConfigConstant.key_icon_url_android] = "default0,default1,default0";
		}
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "remote_settings.json"), JsonConvert.SerializeObject(settings));
	}

	[Fact]
	public void PartnerAdComesFromTheServerAndItsIconFillsAnImage()
	{
		Scene scene = TestGame.Start();
		GameManagerConrol game = GameManagerConrol.Instance;

		// While the server is down, one request is handled. The extra sleep and two frames let a
		// late answer arrive, so the asserts see a failure and not a request still in flight.
		_server.Down = true;
		WeldenexAdsController.Instance.InitWeldenexAds();
		Wait(() => _server.Handled == 1);
		Thread.Sleep(50);
		EngineLoop.Run(2);
		Assert.False(game._weldenexAdsComplete);
		Assert.Null(game._adsInfo);

		// The expected description contains SystemInfo.deviceUniqueIdentifier, so the second
		// request must reach the server and be answered.
		_server.Down = false;
		WeldenexAdsController.Instance.InitWeldenexAds();
		Wait(() => game._weldenexAdsComplete);
		Assert.Equal("An ad for " + SystemInfo.deviceUniqueIdentifier, game._adsInfo.description);

		Image icon = scene.Add<Image>("AdIcon");
		game.SetIcon(icon);
		Wait(() => game._downloadIconComplete);
		Assert.Equal(new Vector2(AdServer.IconSize, AdServer.IconSize), icon.rectTransform.sizeDelta);
	}

	[Fact]
	public void CrossPromotionShowsAGameNotInstalledAndOpensItsStorePage()
	{
		// Build is used instead of Start, so Remote can write settings into the new folder before
		// the first frame reads them.
		TestGame.Build();
		Remote("com.example.a,com.example.b,com.example.c", "default0,http://ads.example:8757/ads/v1/icon.png");
		// Packages a and c are installed, so b at index 1 is expected: icon default1, the image
		// URL at index 1 and b's store page.
		AndroidJavaObject.InstalledPackages = new List<string> { "com.example.a", "com.example.c" };
		EngineLoop.Step();
		TestGame.Run(() => GameManagerConrol.LoadComplete);
		CrossPromotionPopup cross = CrossPromotionPopup._this;

		Wait(() => cross.mainImage.sprite?.texture.width == AdServer.IconSize);
		Assert.Same(cross.defaultIconList[1], cross.iconButton.GetComponent<Image>().sprite);
		Assert.True(cross.iconButton.activeSelf);
		cross.OnInstall();
		Assert.Equal("market://details?id=com.example.b", Application.OpenedUrls[^1]);

		// Without the settings file, CheckAndLoad uses the default lists. With defaults[0]
		// installed, index 1 is expected.
		File.Delete(Path.Combine(Application.persistentDataPath, "remote_settings.json"));
		string[] defaults = cross.defaultStoreUrlList.Split(',');
		AndroidJavaObject.InstalledPackages = new List<string> { defaults[0] };
		cross.CheckAndLoad();
		Assert.Same(cross.defaultBannerList[1], cross.mainImage.sprite);
		cross.OnInstall();
		Assert.Equal("market://details?id=" + defaults[1], Application.OpenedUrls[^1]);
	}

	[Fact]
	public void CrossPromotionFadesInAndOutAndSwitchesOff()
	{
		TestGame.Start();
		CrossPromotionPopup cross = CrossPromotionPopup._this;

		// Opening takes 35 frames. Fifteen frames after closing, the popup is mid-fade and still
		// active; twenty more frames switch it off. Reopening fades in the same way.
		cross.OpenPopup();
		EngineLoop.Run(35);
		cross.ClosePopup();
		EngineLoop.Run(15);
		Assert.True(cross.gameObject.activeSelf);
		Assert.InRange(cross.AlphaCanvasGroup.alpha, 0.1f, 0.9f);
		EngineLoop.Run(20);
		Assert.False(cross.gameObject.activeSelf);
		cross.OpenPopup();
		EngineLoop.Run(15);
		Assert.True(cross.gameObject.activeSelf);
		Assert.InRange(cross.AlphaCanvasGroup.alpha, 0.1f, 0.9f);
		EngineLoop.Run(20);
		Assert.Equal(1f, cross.AlphaCanvasGroup.alpha);

		// With show set to false, CheckAndLoad is expected to hide both the icon and the popup.
		Remote("com.example.a", "default0", false);
		cross.CheckAndLoad();
		EngineLoop.Run(35);
		Assert.False(cross.iconButton.activeSelf);
		Assert.False(cross.gameObject.activeSelf);

		// Every listed package is installed, so OpenPopup is expected to leave the popup off.
		Remote("com.example.a,com.example.b", "default0");
		AndroidJavaObject.InstalledPackages = new List<string> { "com.example.a", "com.example.b" };
		cross.CheckAndLoad();
		cross.OpenPopup();
		Assert.False(cross.gameObject.activeSelf);
	}
}
