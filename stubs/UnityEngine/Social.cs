// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms). Social forwards to
// Social.Active; a sign-in stand-in sets Active. The default, Local, is a device without a game service: never
// authenticated, and every request answers false one frame later.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}

	public class Local : ISocialPlatform, ILocalUser
	{
		static void No(Action<bool> callback) { if (callback != null) EngineLoop.Later(1, () => callback(false)); }
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => No(callback);
		public void ReportScore(long score, string board, Action<bool> callback) => No(callback);
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => No(callback);
		public void ShowLeaderboardUI() => Debug.Log("Social: no leaderboard UI on this device");
		public void ShowAchievementsUI() => Debug.Log("Social: no achievements UI on this device");
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}
