/*
 * Drives the ad manager through the interstitial and reward-video flows and the test screen's
 * buttons. AdManager.LoadFrames sets how long the ad backend takes to load. Each test calls Start
 * first, which resets AdManager before starting the game, and counts its callbacks (done, failed,
 * timed out) to tell which path a call took. A LoadFrames of 100000 keeps an ad from ever loading,
 * which is how the timeout paths are reached. The tests set it back to 30, and RewardAmount back
 * to 1, at their end.
 */
using System.IO;
using Pine.Unity;
using Tapdaq;
using UnityEngine;
using Xunit;

public class AdsTests
{
	static AdsManagerController Start()
	{
		AdManager.Reset();
		AdManager.LoadFrames = 30;
		TestGame.Start();
		return AdsManagerController.Instance;
	}

	[Fact]
	public void InterstitialShowsWhenReadyElseFailsWaitsOrTimesOut()
	{
		AdsManagerController ads = Start();
		int done = 0, failed = 0, timedOut = 0;
		TestGame.Run(() => ads.IsHaveAdsPopup());
		ads.ShowAdsPopup(() => done++, () => failed++);
		TestGame.Run(() => done == 1);
		// The popup shown above is used up, so a second show fails at once (failed becomes 1).
		// Showing an interstitial straight from TapdaqAds_GC fails the same way (failed 2).
		ads.ShowAdsPopup(() => done++, () => failed++);
		Assert.Equal(1, failed);
		ads.TapdaqAds_GC.ShowInterstitial(() => done++, () => failed++);
		Assert.Equal(2, failed);
		ads.LoadVideoAds(() => timedOut++, (a, v) => { }, () => failed++);
		// The video's reward callback does nothing here, so done stays at 1 after the video
		// closes.
		TestGame.Run(() => ads.IsCloseAds());
		Assert.Equal(1, done);

		ads.LoadAdsPopup(() => timedOut++, () => done++, () => failed++);
		EngineLoop.Run(5);
		Assert.True(LoadingMini.Instance._isLoading);
		TestGame.Run(() => done == 2);
		Assert.False(LoadingMini.Instance.gameObject.activeSelf);

		// With a popup already loaded, LoadAdsPopup shows it at once, so IsHaveAdsPopup is false
		// right after the call.
		ads.LoadAdsPopup();
		TestGame.Run(() => ads.IsHaveAdsPopup());
		ads.LoadAdsPopup(() => timedOut++, () => done++, () => failed++);
		Assert.False(ads.IsHaveAdsPopup());
		TestGame.Run(() => done == 3);

		AdManager.LoadFrames = 100000;
		ads.LoadAdsPopup(() => timedOut++, () => done++, () => failed++);
		// No timeout comes in the first 590 frames but one comes within the next 60. Failed stays
		// at 2, so a timeout calls only its own callback.
		EngineLoop.Run(590);
		Assert.Equal(0, timedOut);
		TestGame.Run(() => timedOut == 1, 60);
		Assert.Equal(2, failed);

		// Even with timeScale 0 the load still times out within 660 frames and hides the loading
		// indicator.
		Time.timeScale = 0;
		ads.LoadAdsPopup(() => timedOut++, () => done++, () => failed++);
		TestGame.Run(() => timedOut == 2, 660);
		Assert.False(LoadingMini.Instance.gameObject.activeSelf);
		AdManager.LoadFrames = 30;
	}

	[Fact]
	public void RewardVideoValidatesTheRewardElseFailsWaitsOrTimesOut()
	{
		AdsManagerController ads = Start();
		AdManager.RewardAmount = 3;
		float amount = 0;
		bool valid = false;
		int failed = 0, timedOut = 0;
		// Nothing is loaded yet, so the show fails straight away.
		ads.ShowRewardVideoAds((a, v) => { amount = a; valid = v; }, () => failed++);
		Assert.Equal(1, failed);

		ads.LoadVideoAds(() => timedOut++, (a, v) => { amount = a; valid = v; }, () => failed++);
		Assert.False(ads.IsCloseAds());
		TestGame.Run(() => ads.IsCloseAds());
		Assert.Equal(3, amount);
		Assert.True(valid);

		AdManager.LoadFrames = 100000;
		// amount++ would reveal a reward given after a timeout. Amount stays at 3 and failed at 1,
		// which shows that neither the reward nor the fail callback fires.
		ads.LoadVideoAds(() => timedOut++, (a, v) => amount++, () => failed++);
		EngineLoop.Run(590);
		Assert.Equal(0, timedOut);
		TestGame.Run(() => timedOut == 1, 30);
		Assert.Equal(1, failed);
		Assert.Equal(3, amount);
		AdManager.LoadFrames = 30;
		AdManager.RewardAmount = 1;
	}

	[Fact]
	public void TestScreenButtonsShowAdsAndTheDialogOkWritesANumber()
	{
		Start();
		TestGame.Run(() => AdsManagerController.Instance.IsHaveAdsPopup());
		TestAds.Intance.ShowMessageDialogText.text = "";
		Debug.unityLogger.logEnabled = true;
		// Debug output is captured by redirecting Console.Out. The finally block puts the real
		// writer back even if a wait or assert throws.
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try
		{
			TestAds.Intance.ShowInterstitial();
			TestAds.Intance.ShowRewardVideo();
			AdsManagerController.Instance.TapdaqAds_GC.LoadTapdaqAdsVideo();
			TestGame.Run(() => AdsManagerController.Instance.HasVideoAds());
			TestAds.Intance.ShowRewardVideo();
			TestAds.Intance.OnMessageDialogTouch();
			Assert.Equal("", TestAds.Intance.ShowMessageDialogText.text);
			TestGame.Run(() => log.ToString().Contains("ON VALIDATED REWARD"));
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.Contains("Interstitial Complete", log.ToString());
		Assert.Contains("ON REWARD VIDEO FAILED", log.ToString());
		Assert.Contains("TEST TITLE: This content", log.ToString());
		// float.Parse throws if the dialog's OK did not write a number, which fails the test.
		float.Parse(TestAds.Intance.ShowMessageDialogText.text);
	}
}
