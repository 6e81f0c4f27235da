/*
 * Starts the game online and checks sign-in and loading. Without a Facebook file, Google sign-in
 * is recorded and loading reaches 100. When Google refuses, loading still ends on the main menu. A
 * Facebook login is then followed over four starts that share one data folder, checking the
 * Firebase record state, friend matching and which of the local and cloud saves wins.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class OnlineStartTests
{
	[Fact]
	public void WithoutFacebookGoogleSignsInThenLoadingCompletes()
	{
		// No data path is given, so the folder is fresh and has no facebook.json; Facebook is
		// expected to stay at NONE.
		TestGame.Start(true);

		Assert.True(SaveGame._this.dataSaveDetail._signInGoogle);
		Assert.Equal(SocialController.StateLogin.NONE, FBController.Instance._stateLogin);
		Assert.Equal(100, LoadingControl.Instance._percent);
	}

	[Fact]
	public void GoogleRefusesAndLoadingStillCompletes()
	{
		// RefuseSignIn is static, so the finally block resets it even if Start throws, and later
		// tests still see Google accept.
		PlayGamesPlatform.RefuseSignIn = true;
		try
		{
			TestGame.Start(true);
		}
		finally
		{
			PlayGamesPlatform.RefuseSignIn = false;
		}
		Assert.False(SaveGame._this.dataSaveDetail._signInGoogle);
		Assert.True(HudController.Instance._mainMenu.activeSelf);
	}

	/// <summary>
	/// Changes only the coins and save time in the fake storage's copy of the save, kept under the
	/// signed-in user's _Auth_ID, and returns its path. Call it only after a start has logged in
	/// and written that file.
	/// </summary>
	static string SetCloudSave(int coins, DateTime time)
	{
		string path = Path.Combine(Application.persistentDataPath, "firebase", "storage", "saves", SocialController.Instance._myInfo._Auth_ID, SaveGame.FILE_NAME);
		SaveGame.DataSaveDetail cloud = JsonUtility.FromJson<SaveGame.DataSaveDetail>(File.ReadAllText(path));
		cloud.currentCoin = coins;
		cloud._timeSave = time;
		File.WriteAllText(path, JsonUtility.ToJson(cloud));
		return path;
	}

	[Fact]
	public void FacebookFirebaseRecordFriendsAndCloudSave()
	{
		// The same folder is passed to every start, so facebook.json, the fake database and both
		// saves carry over between them.
		string data = TestGame.NewDataPath();
		File.WriteAllText(Path.Combine(data, "facebook.json"), "{\"id\":\"11\",\"name\":\"Ann\",\"friends\":{\"data\":[{\"id\":\"22\"}]}}");
		Directory.CreateDirectory(Path.Combine(data, "firebase"));
		// User b has friend id 22 and user c has id 33, which is not a friend, so exactly one
		// friend, Bob, is expected.
		File.WriteAllText(Path.Combine(data, "firebase", "database.json"), "{\"users\":{\"b\":{\"_FB_ID\":\"22\",\"_Name\":\"Bob\"},\"c\":{\"_FB_ID\":\"33\"}}}");
		TestGame.Start(true, data);
		HudController.Instance._dialog.InitDialog(Dialog.TypeDialog.Login_FB, "", "");
		HudController.Instance._dialog.OnButtonYes();
		TestGame.Run(() => SaveGame._this.dataSaveDetail._isLoginFB);

		TestGame.Start(true, data);
		Assert.Equal(Firebase_Data.StateInfo.NO_RECOD, Firebase_Data.Instance._stateLoadMe);
		Assert.Equal("Ann", SocialController.Instance._myInfo._Name);
		Assert.Equal("Bob", Assert.Single(LocalFriendList.Instance._listFriend)._Name);
		// The cloud copy is now one minute newer and holds 500 coins, so the next start is
		// expected to load it.
		SetCloudSave(500, DateTime.Now.AddMinutes(1));

		TestGame.Start(true, data);
		Assert.Equal(Firebase_Data.StateInfo.SUCCESS, Firebase_Data.Instance._stateLoadMe);
		Assert.Equal("500", MainTopHud.Instance._strCoin.text);
		// The cloud copy is now a day older and holds 7 coins, so the local 500 is expected to
		// stay and be written back over it.
		string cloud = SetCloudSave(7, DateTime.Now.AddDays(-1));

		TestGame.Start(true, data);
		Assert.Equal("500", MainTopHud.Instance._strCoin.text);
		Assert.Equal(500, JsonUtility.FromJson<SaveGame.DataSaveDetail>(File.ReadAllText(cloud)).currentCoin);
	}
}
