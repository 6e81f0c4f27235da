// Stands in for the Tapdaq ads SDK (namespace Tapdaq): a plain ad stand-in with no real ads. Init reports the config
// loaded on a later frame; a requested ad becomes ready LoadFrames later; showing a ready one uses it up and, ShowFrames
// later, validates the reward (videos) and closes it, through TDCallbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
	public class TDAdEvent
	{
		public string adType, tag;

		public TDAdEvent(string adType, string tag)
		{
			this.adType = adType;
			this.tag = tag;
		}

		public bool IsRewardedVideoEvent() { return adType == AdManager.RewardAd; }
	}

	public class TDVideoReward
	{
		public int RewardAmount;
		public string RewardName, Tag;
		public bool RewardValid;
		public object RewardJson;
	}

	public static class TDCallbacks
	{
		public static event Action TapdaqConfigLoaded;
		public static event Action<TDVideoReward> RewardVideoValidated;
		public static event Action<TDAdEvent> AdClosed;
		public static event Action<TDAdEvent> AdClicked;

		internal static void OnConfigLoaded() { if (TapdaqConfigLoaded != null) TapdaqConfigLoaded(); }
		internal static void OnRewardVideoValidated(TDVideoReward r) { if (RewardVideoValidated != null) RewardVideoValidated(r); }
		internal static void OnAdClosed(TDAdEvent e) { if (AdClosed != null) AdClosed(e); }
		internal static void OnAdClicked(TDAdEvent e) { if (AdClicked != null) AdClicked(e); }
		internal static void Clear() { TapdaqConfigLoaded = null; RewardVideoValidated = null; AdClosed = null; AdClicked = null; }
	}

	public static class AdManager
	{
		public const string Interstitial = "INTERSTITIAL", RewardAd = "REWARD_AD";
		// Host settings: frames until a requested ad is ready / a shown ad closes, and the reward a video gives.
		public static int LoadFrames = 30, ShowFrames = 60, RewardAmount = 1;
		public static string RewardName = "reward";
		public static bool Paused;
		static readonly HashSet<string> _ready = new HashSet<string>();
		static TDAdEvent _showing;

		public static void Init() { EngineLoop.Later(1, TDCallbacks.OnConfigLoaded); }

		public static void OnApplicationPause(bool isPaused) { Paused = isPaused; }

		public static void LoadInterstitial(string tag = "default") { Load(Interstitial, tag); }
		public static void LoadRewardedVideo(string tag = "default") { Load(RewardAd, tag); }
		public static bool IsInterstitialReady(string tag = "default") { return _ready.Contains(Interstitial + "/" + tag); }
		public static bool IsRewardedVideoReady(string tag = "default") { return _ready.Contains(RewardAd + "/" + tag); }
		public static void ShowInterstitial(string tag = "default") { Show(Interstitial, tag); }
		public static void ShowRewardVideo(string tag = "default") { Show(RewardAd, tag); }

		static void Load(string adType, string tag)
		{
			EngineLoop.Later(LoadFrames, () => _ready.Add(adType + "/" + tag));
		}

		static void Show(string adType, string tag)
		{
			if (!_ready.Remove(adType + "/" + tag)) return;
			TDAdEvent e = _showing = new TDAdEvent(adType, tag);
			Debug.Log("[Tapdaq] showing " + adType + " " + tag);
			EngineLoop.Later(ShowFrames, () =>
			{
				_showing = null;
				if (adType == RewardAd)
					TDCallbacks.OnRewardVideoValidated(new TDVideoReward { RewardAmount = RewardAmount, RewardName = RewardName, Tag = tag, RewardValid = true, RewardJson = "{}" });
				TDCallbacks.OnAdClosed(e);
			});
		}

		// Host API: the player taps the ad on screen; does nothing when no ad is showing.
		public static void ClickShowingAd()
		{
			if (_showing != null) TDCallbacks.OnAdClicked(_showing);
		}

		// Host API: forget ready and showing ads and the listeners of earlier scenes between tests.
		public static void Reset()
		{
			TDCallbacks.Clear();
			_ready.Clear();
			_showing = null;
		}
	}
}
