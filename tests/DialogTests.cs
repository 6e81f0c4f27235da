/*
 * Opens each kind of Dialog on the HUD, answers it, and checks what the answer changed in the save
 * data, the HUD screen stack and the scene. Open and Answer are shared helpers, which MenuTests
 * also uses. Open calls InitDialog with empty texts, waits until Yes is interactable and checks
 * that the dialog screen is on the stack. Answer then presses Yes or No, waits until the dialog
 * hides and checks that its screen is gone. Every dialog is the single Hud._dialog object, so a
 * reference taken for one type still follows the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = Dialog.TypeDialog;
using S = HudController.ScreenStatus;

public class DialogTests
{
	static HudController Hud => HudController.Instance;

	internal static Dialog Open(T type, object obj = null)
	{
		Dialog dialog = Hud._dialog;
		dialog.InitDialog(type, "", "", null, obj);
		TestGame.Run(() => dialog._btYes.interactable);
		Assert.True(Hud.HasScreen(S._DIALOG));
		return dialog;
	}

	internal static void Answer(T type, bool yes, object obj = null)
	{
		Dialog dialog = Open(type, obj);
		if (yes) dialog.OnButtonYes(); else dialog.OnButtonNo();
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		Assert.False(Hud.HasScreen(S._DIALOG));
	}

	[Fact]
	public void SpendingDialogsTakeTheDesignPriceAndGiveTheItem()
	{
		Scene scene = TestGame.Start();
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		data.currentCoin = 10000;
		data._star = 1000;
		// The obj argument is the world index. No leaves world 1 locked, while Yes unlocks it for
		// 60 stars (1000 to 940).
		Answer(T.Unlock_World, false, 1);
		Assert.False(data._listWorld[1]._unlock);
		Answer(T.Unlock_World, true, 1);
		Assert.True(data._listWorld[1]._unlock);
		Assert.Equal(940, data._star);

		// The dancer and pet panels start inactive, so they are found with includeInactive and
		// switched on before their purchases.
		HudDancer dancer = scene.Root.GetComponentInChildren<HudDancer>(true);
		dancer.gameObject.SetActive(true);
		Hud.AddScreen(S._DANCER);
		var character = GameDesign.Instance._FileSkyDance_Character._SheetCharacter._propertyDetail[2];
		dancer._currentIndex = 2;
		// The same character is bought twice: skin 0 for its coin price, then skin 1 (_skinChoose
		// 1) for its star price. The asserts give 10000 to 5000 coins and 940 to 900 stars, skins
		// 0 and 1 owned, and character 2 chosen with skin 1.
		dancer._price = character.coin_price;
		Answer(T.Buy_Character, true);
		dancer._skinChoose = 1;
		dancer._price = character.star_price;
		Answer(T.Buy_Character, true);
		Assert.Equal(5000, data.currentCoin);
		Assert.Equal(900, data._star);
		Assert.Equal(new[] { true, true, false, false }, data.listCharacterShop[2]._skin);
		Assert.Equal(2, data._characterChoosing);
		Assert.Equal(1, data.listCharacterShop[2]._skinChoose);
		Assert.NotNull(HudCharacter3dModel._this._model);

		HudPetShop pets = scene.Root.GetComponentInChildren<HudPetShop>(true);
		pets.gameObject.SetActive(true);
		pets._currentIndex = 2;
		// Pet 2 costs 120 stars (900 to 780) and is shown on the character at once.
		Answer(T.Buy_Pet, true);
		Assert.Equal(780, data._star);
		Assert.True(MainCharacter._this._listPet[2].activeSelf);

		// Single-use and upgrade dialogs take the interface component as obj and write the new
		// count or level back into its Text.
		SingleUseInterface single = new GameObject("Single").AddComponent<SingleUseInterface>();
		single._type = SingleUseInterface.TypeSingleUse.DoubleScore;
		single._strNum = single.gameObject.AddComponent<Text>();
		Answer(T.Single_Use, true, single);
		// A double-score item costs 8 stars (780 to 772), and the owned count text becomes 1.
		Assert.Equal(772, data._star);
		Assert.Equal("1", single._strNum.text);

		UpgradeInterface upgrade = new GameObject("Upgrade").AddComponent<UpgradeInterface>();
		upgrade._type = SaveGame.PowerUp.enumPowerUp.Head_Start;
		upgrade._lvlUpgrade = 1;
		upgrade._strLevel = upgrade.gameObject.AddComponent<Text>();
		Answer(T.Upgrade_Power_Up, true, upgrade);
		Assert.Equal(1, data._listPowerUp[3]._level);
		Assert.Equal(2, upgrade._lvlUpgrade);
		// The head-start upgrade from level 1 costs 700 coins: 5000 becomes the formatted 4,300 in
		// the top bar. It stores level 1 at index 3 of _listPowerUp, while the interface moves on
		// to 2.
		Assert.Equal("4,300", MainTopHud.Instance._strCoin.text);
	}

	[Fact]
	public void TrophiesCloudFirstPlayAndNotifyDialogsKeepTheAnswer()
	{
		TestGame.Start();
		SaveGame._this.dataSaveDetail._trophy = 3;
		Dialog dialog = Open(T.Convert_Trophies);
		// Three trophies convert to 150 coins, 50 each.
		Assert.Equal("150", dialog._dialogConvertTrpophy._strText_1.text);
		dialog.OnButtonYes();
		// Yes is pressed twice yet the coins end at 150, so the second press adds nothing.
		dialog.OnButtonYes();
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		Assert.Equal(150, SaveGame._this.dataSaveDetail.currentCoin);
		Assert.Equal(2, SaveGame._this.dataSaveDetail._stateConvertTrophy);
		Assert.False(CameraControl._this._blur.activeSelf);

		EngineLoop.Run(120);
		// The save on disk holds 777 coins while memory is set to 0. Yes on the cloud dialog loads
		// the saved value, which the top bar then shows.
		SaveGame._this.dataSaveDetail.currentCoin = 777;
		SaveGame._this.DataSave();
		SaveGame._this.dataSaveDetail.currentCoin = 0;
		Answer(T.Cloud_New_Data, true);
		Assert.Equal("777", MainTopHud.Instance._strCoin.text);

		// On First_Play, No keeps the beginning flagged to show and Yes clears it.
		Answer(T.First_Play, false);
		Assert.True(SaveGame._this.dataSaveDetail._showBeginning);
		Answer(T.First_Play, true);
		Assert.False(SaveGame._this.dataSaveDetail._showBeginning);
		// Answering the notify ask resets the queued appear type to None.
		Hud._currentTypeAppear = HudController.TypeAppear.Dialog_Ask_Notify;
		Answer(T.Ask_Push_Notify, true);
		Assert.True(SaveGame._this.dataSaveDetail.isShowAskNotify);
		Assert.Equal(HudController.TypeAppear.None, Hud._currentTypeAppear);
	}

	[Fact]
	public void RatingLightsTheClickedStarsOpensTheStoreAndThanksOnReturn()
	{
		TestGame.Start();
		// Declining the rating at state 1 sets it back to 0 and marks the quest check as done.
		SaveGame._this.dataSaveDetail.RatingState = 1;
		Answer(T.Ratting, false);
		Assert.Equal(0, SaveGame._this.dataSaveDetail.RatingState);
		Assert.True(HudManager._this.hadCheckCompleteQuest);

		Dialog dialog = Open(T.Ratting);
		// The pointer sits just right of and above the third star (child 2). The click therefore
		// selects star index 2 and gives children 0 to 2 the active sprite.
		Input.mousePosition = dialog._btClick.transform.GetChild(2).position + new Vector3(30, 10, 0);
		dialog.OnButtonClickStar();
		Assert.Equal(2, dialog._numStar);
		for (int i = 0; i < 5; i++)
			Assert.Same(i <= 2 ? dialog._starActive : dialog._starLock, dialog._btClick.transform.GetChild(i).GetComponent<Image>().sprite);
		// Yes opens the store page for Application.identifier. The thanks text and a rating state
		// of -1 appear only after the app is paused and resumed.
		dialog.OnButtonYes();
		Assert.Contains("market://details?id=" + Application.identifier, Application.OpenedUrls);
		EngineLoop.Pause(true);
		EngineLoop.Pause(false);
		TestGame.Run(() => !dialog._btClick.gameObject.activeSelf);
		Assert.Equal("Thank for the feedback.", dialog.GetDialog()._strDesc.text);
		Assert.Equal(-1, SaveGame._this.dataSaveDetail.RatingState);
	}

	[Fact]
	public void QuitDialogPausesTimeYesQuitsNoRestoresTime()
	{
		TestGame.Start();
		Dialog dialog = Open(T.Quit_Game);
		// Opening the quit dialog stops time. No restores timeScale 1 without requesting a quit.
		Assert.Equal(0, Time.timeScale);
		dialog.OnButtonNo();
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Application.QuitRequested);
		Answer(T.Quit_Game, true);
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void LoginFacebookStartsTheLoginAndLikeRewardsOnReturn()
	{
		TestGame.Start();
		Hud._currentTypeAppear = HudController.TypeAppear.Dialog_Login;
		Dialog dialog = Open(T.Login_FB);
		// The login dialog shows the 3D character model, which is removed once the dialog closes.
		Assert.NotNull(HudCharacter3dModel._this._model);
		dialog.OnButtonYes();
		Assert.True(HudMainMenu.Instance._setting.activeSelf);
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		Assert.Equal(HudController.TypeAppear.None, Hud._currentTypeAppear);
		Assert.Null(HudCharacter3dModel._this._model);

		// The like dialog is opened with the network reported reachable. Yes opens the page once
		// and sets _varLike to 1, but character 3 is untouched until the pause and resume below.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Answer(T.LikeFB, false);
		Open(T.LikeFB).OnButtonYes();
		Assert.Single(Application.OpenedUrls, "https://www.facebook.com/example.page");
		Assert.Equal(1, Hud._varLike._state);
		Assert.Equal(0, SaveGame._this.dataSaveDetail.listCharacterShop[3].state);
		EngineLoop.Pause(true);
		EngineLoop.Pause(false);
		// dialog still refers to Hud._dialog, so this waits for the like dialog to hide. The
		// reward is then found in the saved file: skin 0 of character 3, now chosen.
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		SaveGame.DataSaveDetail saved = TestGame.OnDisk();
		Assert.True(saved.listCharacterShop[3]._skin[0]);
		Assert.Equal(3, saved._characterChoosing);
	}

	[Fact]
	public void SelectRunStartsTheGameOrGoesBackToTheMenu()
	{
		TestGame.Start();
		Dialog dialog = Open(T.Sellect_Run);
		dialog.OnButtonRun();
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		// Run starts play with the play HUD shown and PLAYGAME last on the stack. No, below,
		// returns to the main menu instead.
		Assert.True(Hud._isPlayGame);
		Assert.Equal(S._PLAYGAME, Hud.GetLastScreenStatus());
		Assert.True(HudManager._this._hudPlay.activeSelf);

		Answer(T.Sellect_Run, false);
		Assert.False(Hud._isPlayGame);
		Assert.True(Hud._mainMenu.activeSelf);
		Assert.False(HudManager._this._hudPlay.activeSelf);
		Assert.Equal(S._MAINMENU, Hud.GetLastScreenStatus());
	}
}
