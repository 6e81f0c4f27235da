// Stands in for the Google Play Games plugin (GooglePlayGames): a plain sign-in stand-in behind UnityEngine.Social.
// Sign-in answers SignInFrames frames later (never at once) and is refused when RefuseSignIn is set or the
// environment variable GPG_SIGNIN=refuse; the platform keeps the best score per board and progress per achievement.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled { get; set; }
		// Host settings.
		public static bool RefuseSignIn;
		public static int SignInFrames = 30;
		static PlayGamesPlatform _instance;

		public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		public int LeaderboardUIShown, AchievementsUIShown;
		readonly PlayGamesClientConfiguration _config;
		readonly PlayGamesLocalUser _localUser;
		internal bool signedIn;
		string _idToken;

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			_config = configuration;
			_localUser = new PlayGamesLocalUser(this);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null) _instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
				return _instance;
			}
		}

		// Each call starts a new, signed-out platform with this configuration.
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return _localUser; } }

		void Log(string text)
		{
			if (DebugLogEnabled) Debug.Log("[Play Games] " + text);
		}

		internal void Authenticate(Action<bool> callback)
		{
			bool refuse = RefuseSignIn || Environment.GetEnvironmentVariable("GPG_SIGNIN") == "refuse";
			EngineLoop.Later(SignInFrames, () =>
			{
				signedIn = !refuse;
				// A token only for a signed-in player, and only when the configuration asked for one.
				_idToken = signedIn && _config.IsRequestingIdToken ? "idtoken-" + Guid.NewGuid().ToString("N") : null;
				Log(signedIn ? "signed in" : "sign-in refused");
				callback(signedIn);
			});
		}

		public string GetIdToken() { return _idToken; }

		public void SignOut()
		{
			signedIn = false;
			_idToken = null;
			Log("signed out");
		}

		void Answer(Action<bool> callback, bool success)
		{
			if (callback != null) EngineLoop.Later(1, () => callback(success));
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				long best;
				if (!Scores.TryGetValue(board, out best) || score > best) Scores[board] = score;
				Log("score " + score + " -> " + board);
			}
			Answer(callback, signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
			{
				double had;
				if (!Progress.TryGetValue(achievementID, out had) || progress > had) Progress[achievementID] = progress;
				Log("progress " + progress + " -> " + achievementID);
			}
			Answer(callback, signedIn);
		}

		public void ShowLeaderboardUI()
		{
			if (signedIn) LeaderboardUIShown++;
			Log("leaderboard UI");
		}

		public void ShowAchievementsUI()
		{
			if (signedIn) AchievementsUIShown++;
			Log("achievements UI");
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		internal PlayGamesPlatform mPlatform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) { mPlatform = platform; }

		public bool authenticated { get { return mPlatform.signedIn; } }

		public void Authenticate(Action<bool> callback) { mPlatform.Authenticate(callback); }

		public string GetIdToken() { return mPlatform.GetIdToken(); }
	}
}

namespace GooglePlayGames.Android { }
