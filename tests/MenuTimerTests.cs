/*
 * Checks the main menu's timers: the daily reward and VIP14 countdowns, the promotion flows, the
 * star rule cool-down, the weekly save-off and special event, and the back key. A timer is made
 * due by writing DateTime.Now into the save in memory. TestGame.OnDisk then reads the saved file
 * to show that the new state was also written.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTimerTests
{
	[Fact]
	public void DailyRewardAndVip14BecomeActiveWhenDueAndAreSaved()
	{
		TestGame.Start();
		HudController hud = HudController.Instance;
		SaveGame.DailyReward reward = SaveGame._this.dataSaveDetail._dailyReward;
		reward._nextTime = reward._nextTimeVip = DateTime.Now.AddHours(1);
		hud._vip14.gameObject.SetActive(true);
		// A time an hour ahead shows as 00:59: once the first second has passed, and the saved
		// state is still locked.
		TestGame.Run(() => hud._vip14._strTime.text != "");
		Assert.StartsWith("00:59:", hud._hudDailyRewardCollect._strTime.text);
		Assert.StartsWith("00:59:", hud._vip14._strTime.text);
		Assert.Equal(SaveGame.DailyReward.State._LOCK, TestGame.OnDisk()._dailyReward._state);

		// Setting both times to now makes both rewards active with their collect buttons shown,
		// and both states are saved.
		reward._nextTime = reward._nextTimeVip = DateTime.Now;
		TestGame.Run(() => reward._stateVip14 == SaveGame.DailyReward.State._ACTIVE);
		Assert.True(hud._hudDailyRewardCollect._btCollect.activeSelf);
		Assert.True(hud._vip14._btCollect.activeSelf);
		Assert.Equal(SaveGame.DailyReward.State._ACTIVE, TestGame.OnDisk()._dailyReward._state);
		Assert.Equal(SaveGame.DailyReward.State._ACTIVE, TestGame.OnDisk()._dailyReward._stateVip14);
	}

	[Fact]
	public void PromotionShowsItsTimeLeftThenClosesItsFlowAndPanel()
	{
		// The retention flow has already ended while the daily flow has an hour left. The
		// retention panel is removed and its flow saved as closed, while the daily flow stays
		// enabled.
		TestGame.Start(false, TestGame.SaveWith(save =>
		{
			save._dailyFlow._enable = true;
			save._dailyFlow._timeEnd = DateTime.Now.AddHours(1);
			save._retentionFlow._state = SaveGame.RetensionFlow.Status.ACTIVE;
			save._retentionFlow._typePromo = PromotionConfig.Promotion.Remove_Ads;
			save._retentionFlow._timeEnd = DateTime.Now;
		}));
		HudController hud = HudController.Instance;

		TestGame.Run(() => hud._hudRetentionFlow == null);
		Assert.StartsWith("00:59:", hud._hudDailyFlow._strTime.text);
		Assert.Equal(SaveGame.RetensionFlow.Status.CLOSE, TestGame.OnDisk()._retentionFlow._state);
		Assert.True(TestGame.OnDisk()._dailyFlow.IsEnable());
	}

	[Fact]
	public void StarRuleWeeklySaveOffAndSpecialEventReachTheirEndAndAreSaved()
	{
		TestGame.Start();
		HudController hud = HudController.Instance;
		SaveGame.StarRule rule = SaveGame._this.dataSaveDetail._starRule;
		// A cool-down ending now returns the star rule to NONE and makes it active again, both in
		// memory and on disk.
		rule._state = SaveGame.StarRule.State.COOL_DOWN;
		rule._active = false;
		rule._timeNext = DateTime.Now;
		TestGame.Run(() => rule._state == SaveGame.StarRule.State.NONE);
		SaveGame.DataSaveDetail disk = TestGame.OnDisk();
		Assert.True(disk._starRule._active);
		Assert.Equal(SaveGame.StarRule.State.NONE, disk._starRule._state);

		// The weekly save-off and the special event end on a Monday (the event also on Sunday);
		// on Sunday the special event's daily reset gives no extra free play.
		DayOfWeek day = DateTime.Now.DayOfWeek;
		Assert.Equal(day == DayOfWeek.Monday, hud._hudWeeklySaveOff == null);
		Assert.Equal(day == DayOfWeek.Monday || day == DayOfWeek.Sunday, hud._hudWeeklyEvent == null);
		Assert.Equal(day != DayOfWeek.Sunday, disk._specialEvent._playFree);
		Assert.Equal(day != DayOfWeek.Sunday, hud._hudEventPlaying._free.activeSelf);
	}

	[Fact]
	public void BackKeyClosesThePopupPausesThePlayAsksToQuitAndLeavesTheShop()
	{
		TestGame.Start();
		HudController hud = HudController.Instance;
		// Escape closes the cross-promotion popup without opening any dialog.
		CrossPromotionPopup._this.OpenPopup();
		Input.SetKeyDown(KeyCode.Escape);
		TestGame.Run(() => !CrossPromotionPopup._this.gameObject.activeSelf);
		Assert.False(hud._dialog.gameObject.activeSelf);

		hud._isPlayGame = true;
		hud._dialog.InitDialog(Dialog.TypeDialog.Comfirm, "Title", "Desc");
		TestGame.Run(() => hud._dialog._btNo.interactable);
		// During play, Escape first closes an open dialog without pausing; only the next Escape
		// pauses.
		Input.SetKeyDown(KeyCode.Escape);
		TestGame.Run(() => !hud._dialog.gameObject.activeSelf);
		Assert.False(hud._isPauseGame);
		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Step();
		Assert.True(hud._isPauseGame);

		hud._isPlayGame = hud._isPauseGame = false;
		// Outside play, Escape opens the quit dialog. Escape again closes it and restores
		// timeScale 1.
		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Step();
		Assert.Equal(Dialog.TypeDialog.Quit_Game, hud._dialog._type);
		Assert.True(hud._dialog.gameObject.activeSelf);
		Assert.Equal(HudController.ScreenStatus._DIALOG, hud.GetLastScreenStatus());
		Input.SetKeyDown(KeyCode.Escape);
		TestGame.Run(() => !hud._dialog.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);

		HudMainMenu.Instance.OnButtonClick(HudMainMenu.TypeButton.BT_Shop);
		// In the shop, Escape goes back to the main menu, hides the dancer tab and removes the 3D
		// model.
		Input.SetKeyDown(KeyCode.Escape);
		EngineLoop.Step();
		Assert.Equal(HudController.ScreenStatus._MAINMENU, hud.GetLastScreenStatus());
		Assert.False(HudCharacterShop.Instance._tagDancer.gameObject.activeSelf);
		Assert.Null(HudCharacter3dModel._this._model);
	}
}
