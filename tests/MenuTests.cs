/*
 * Plays through the main menu: the shop and its purchases, starting runs from Play and from the
 * weekly event, pausing, and the queue of dialogs that appear on start. Run is the shared step
 * after any play button. It expects the select-run dialog, waits until it is usable, presses Run,
 * waits for it to hide and checks that play has begun. Purchases go through DialogTests.Answer, so
 * the prices match those tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using T = Dialog.TypeDialog;
using S = HudController.ScreenStatus;
using B = HudMainMenu.TypeButton;

public class MenuTests
{
	static HudController Hud => HudController.Instance;

	static void Run()
	{
		Dialog dialog = Hud._dialog;
		Assert.Equal(T.Sellect_Run, dialog._type);
		TestGame.Run(() => dialog._btYes.interactable);
		dialog.OnButtonRun();
		TestGame.Run(() => !dialog.gameObject.activeSelf);
		Assert.True(Hud._isPlayGame);
	}

	[Fact]
	public void ShopOpensOnTheDancerTabAndSellsAtTheDesignPrice()
	{
		TestGame.Start();
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		data.currentCoin = 10000;
		data._star = 500;
		data._characterChoosing = 3;
		HudMainMenu.Instance.OnButtonClick(B.BT_Shop);
		Assert.Equal(S._DANCER, Hud.GetLastScreenStatus());
		Assert.True(HudCharacterShop.Instance._tagDancer.gameObject.activeSelf);
		HudAvatarCharacter row = HudAvatarCharacter.Instance;
		Assert.Equal(new[] { "Dancer", "Felix" }, row._listAvatar.Select(a => a.gameObject.name));
		// The tick handler reads the position after the step has run. The second avatar, Felix,
		// must sit at the screen centre and be the only one with its lock shown.
		float chosenX = 0;
		EngineLoop.Tick += () => chosenX = row._listAvatar[1].transform.position.x;
		EngineLoop.Step();
		Assert.Equal(Screen.width / 2f, chosenX, 3);
		Assert.Equal(new[] { false, true }, row._listAvatar.Select(a => a._lock.gameObject.activeSelf));

		// Skin 0 of character 2 costs 5000 coins, skin 1 of character 1 costs 30 stars and pet 2
		// costs 120 stars. Coins go from 10000 to 5000, stars from 500 to 350, and the pet becomes
		// the chosen one.
		HudDancer.Instance.ReLoadCharacter(2, 0);
		DialogTests.Answer(T.Buy_Character, true);
		HudDancer.Instance.ReLoadCharacter(1, 1);
		DialogTests.Answer(T.Buy_Character, true);
		HudPetShop.Instance.ReLoadPet(2, 0);
		DialogTests.Answer(T.Buy_Pet, true);
		Assert.Equal(5000, data.currentCoin);
		Assert.Equal(500 - 30 - 120, data._star);
		Assert.Equal(2, data._petChoosing);
	}

	[Fact]
	public void PlayAndTheEventsPlayOpenSelectRunWhoseYesStartsTheRun()
	{
		TestGame.Start();
		// The special event's end is set a day ahead, so it is still running when the weekly
		// event's play button is used below.
		SaveGame._this.dataSaveDetail._specialEvent._timeEnd = DateTime.Now.AddDays(1);
		HudMainMenu.Instance.OnButtonClick(B.BT_Play);
		Run();
		Assert.False(Hud._playEvent);

		HudManager._this.OnButtonTapToMainMenu();
		Hud._hudWeeklyEvent.OnButtonPlay();
		Run();
		Assert.True(Hud._playEvent);
		Assert.Equal(S._PLAYGAME, Hud.GetLastScreenStatus());
	}

	[Fact]
	public void PauseResumesRestartsOrGoesHomeAndTheNextRunIsNotPaused()
	{
		TestGame.Start();
		Transform character = MainCharacter._this._transform;
		HudMainMenu.Instance.OnButtonClick(B.BT_Play);
		Run();
		// Escape pauses play. While paused the character's z stays put, and after Resume it moves
		// forward again.
		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Run(2);
		Assert.True(Hud._isPauseGame);
		float z = character.position.z;
		EngineLoop.Run(10);
		Assert.Equal(z, character.position.z);
		HudManager._this.OnButtonResume();
		EngineLoop.Run(10);
		Assert.True(character.position.z > z);

		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Run(2);
		z = character.position.z;
		// Restart from pause opens select run again. The new run is neither paused nor restarting
		// and begins behind the old position.
		HudManager._this.OnButtonRestart();
		Run();
		Assert.False(Hud._isPauseGame || Hud._isRestartGame);
		Assert.True(character.position.z < z);

		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Run(2);
		// Going home from pause and playing again must leave the new run moving, not frozen by the
		// old pause.
		HudManager._this.OnButtonTapToMainMenu();
		Assert.Equal(S._MAINMENU, Hud.GetLastScreenStatus());
		HudMainMenu.Instance.OnButtonClick(B.BT_Play);
		Run();
		z = character.position.z;
		EngineLoop.Run(10);
		Assert.True(character.position.z > z);
	}

	[Fact]
	public void APurchaseInADialogIsSavedWhenPausedAndWhenQuit()
	{
		string path = TestGame.NewDataPath();
		TestGame.Start(false, path);
		SaveGame._this.dataSaveDetail.currentCoin = 10000;
		HudMainMenu.Instance.OnButtonClick(B.BT_Shop);
		HudDancer.Instance.ReLoadCharacter(2, 0);
		DialogTests.Answer(T.Buy_Character, true);
		// Pausing the app writes the save, so the first purchase is already on disk. Quitting
		// through the dialog saves the second, which the next start reads: 10000 minus 5000 and
		// 2000 leaves 3000.
		EngineLoop.Pause(true);
		Assert.True(TestGame.OnDisk().listCharacterShop[2]._skin[0]);
		EngineLoop.Pause(false);

		HudDancer.Instance.ReLoadCharacter(1, 0);
		DialogTests.Answer(T.Buy_Character, true);
		DialogTests.Answer(T.Quit_Game, true);
		TestGame.Start(false, path);
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		Assert.Equal(3000, data.currentCoin);
		Assert.True(data.listCharacterShop[1]._skin[0]);
		Assert.Equal(1, data._characterChoosing);
	}

	[Fact]
	public void AppearQueueShowsEachDueDialogOnceASession()
	{
		// The save holds a daily coin-pack promotion an hour from ending. On start, the login,
		// notify-ask and promotion dialogs each appear once in that order, and none reappears in
		// the next 120 frames.
		string path = TestGame.SaveWith(save =>
		{
			save._dailyFlow._enable = true;
			save._dailyFlow._typePromo = PromotionConfig.Promotion.Coin_Pack;
			save._dailyFlow._timeEnd = DateTime.Now.AddHours(1);
		});
		TestGame.Start(true, path);
		SaveGame._this.dataSaveDetail.isShowAskNotify = false;
		Dialog dialog = Hud._dialog;
		foreach (T type in new[] { T.Login_FB, T.Ask_Push_Notify, T.Promotion })
		{
			TestGame.Run(() => dialog.gameObject.activeSelf);
			Assert.Equal(type, dialog._type);
			TestGame.Run(() => dialog._btNo.interactable);
			dialog.OnButtonNo();
			TestGame.Run(() => !dialog.gameObject.activeSelf);
		}
		Assert.Equal(PromotionConfig.Promotion.Coin_Pack, dialog._dialogOffer._typePromo);
		EngineLoop.Run(120);
		Assert.False(dialog.gameObject.activeSelf);

		// With the Facebook login saved as done, the next start skips the login dialog and shows
		// the promotion first.
		SaveGame._this.dataSaveDetail._isLoginFB = true;
		SaveGame._this.DataSave();
		TestGame.Start(true, path);
		TestGame.Run(() => Hud._dialog.gameObject.activeSelf);
		Assert.Equal(T.Promotion, Hud._dialog._type);
	}
}
