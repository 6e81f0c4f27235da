/*
 * Checks GoogleService against the PlayGamesPlatform instance, whose Scores, Progress and shown-UI
 * counters record what was sent. SignIn starts the game, calls SignInManual and waits until its
 * callback reports, failing unless it reports success. Tests that need a signed-in player start
 * with it.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GooglePlayTests
{
	static GoogleService SignIn()
	{
		TestGame.Start();
		GoogleService google = GoogleService._this;
		bool? signedIn = null;
		google.SignInManual(ok => signedIn = ok);
		TestGame.Run(() => signedIn != null);
		Assert.True(signedIn);
		return google;
	}

	[Fact]
	public void SignInAndOutAndSignedOutRequestsDoNothing()
	{
		TestGame.Start();
		GoogleService google = GoogleService._this;
		PlayGamesPlatform platform = PlayGamesPlatform.Instance;
		bool? reported = null;
		// While signed out, every request is dropped: the achievement callback gets false, and
		// nothing is recorded or shown.
		google.ReportScore(10, "board");
		google.ShowLeaderBoard();
		google.ShowAchievements();
		google.ReportAchivement("ach", 50, ok => reported = ok);
		EngineLoop.Run(5);
		Assert.False(reported);
		Assert.Empty(platform.Scores);
		Assert.Empty(platform.Progress);
		Assert.Equal(0, platform.LeaderboardUIShown + platform.AchievementsUIShown);

		google = SignIn();
		Assert.True(google.IsAuthenticated());
		Assert.True(Social.localUser.authenticated);
		google.SignOut();
		Assert.False(Social.localUser.authenticated);
		Assert.False(google.IsAuthenticated());
	}

	[Fact]
	public void SignedInReportsAScoreAndShowsTheBoards()
	{
		GoogleService google = SignIn();
		PlayGamesPlatform platform = PlayGamesPlatform.Instance;
		google.ReportScore(1234, "board");
		google.ShowLeaderBoard();
		google.ShowAchievements();
		EngineLoop.Run(2);
		Assert.Equal(1234, platform.Scores["board"]);
		Assert.Equal(1, platform.LeaderboardUIShown);
		Assert.Equal(1, platform.AchievementsUIShown);
	}

	[Fact]
	public void AchievementsAreCompletedOrReportedFromTheSave()
	{
		SignIn();
		PlayGamesPlatform platform = PlayGamesPlatform.Instance;
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		// CompleteAchivement first marks achievement 6 PreCompete, then Complete once the platform
		// holds 100 for its id.
		AchivementConfig._this.CompleteAchivement(6);
		Assert.Equal(SaveGame.enumQuestState.PreCompete, data.listAchivementDetail[6].state);
		TestGame.Run(() => data.listAchivementDetail[6].state == SaveGame.enumQuestState.Complete);
		Assert.Equal(100, platform.Progress["ach_trophy_01"]);

		data.achivementTrophyTake = 20;
		data.achivementSecondPlay = 1800;
		data.highScore = 500;
		data.achivementCountPerfectJump = 20;
		data.listAchivementDetail[3]._percent = 80;
		data.achivementCoinCollect = 10000;
		// ReportAchivement turns the saved counters into progress. 1800 seconds and a high score
		// of 500 each report 50, and 10000 coins reports 100 and completes achievement 5.
		// Achievement 1 is unlocked at 50, while 20 perfect jumps and the second score achievement
		// report nothing.
		AchivementConfig._this.ReportAchivement();
		EngineLoop.Run(420);
		Assert.Equal(0, data.listAchivementDetail[6]._percent);
		Assert.Equal(50, platform.Progress["ach_time_01"]);
		Assert.Equal(50, platform.Progress["ach_score_01"]);
		Assert.Equal(SaveGame.enumQuestState.UnLock, data.listAchivementDetail[1].state);
		Assert.Equal(50, data.listAchivementDetail[1]._percent);
		Assert.False(platform.Progress.ContainsKey("ach_jump_01"));
		Assert.False(platform.Progress.ContainsKey("ach_score_02"));
		Assert.Equal(100, platform.Progress["ach_coin_01"]);
		Assert.Equal(SaveGame.enumQuestState.Complete, data.listAchivementDetail[5].state);
	}
}
