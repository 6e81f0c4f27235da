/*
 * Checks three small joins between systems. A facebook.json with only an id and a name is expected
 * to leave Facebook login in ERROR and Firebase auth at NONE while loading still completes. A
 * Coin_Pack daily offer counts down on its panel, and the panel goes once the end time passes.
 * Actions recorded in a run are replayed by force-play along with the intro text. A shortens the
 * action enum.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using A = AutoPlayAction.enumAutoPlayAction;

public class SmallJoinsTests
{
	[Fact]
	public void FacebookAnsweringAnErrorLetsTheLoadingCompleteWithoutFirebase()
	{
		// SaveWith marks the save as logged into Facebook, so startup asks Facebook without
		// showing the login dialog.
		string path = TestGame.SaveWith(save => save._isLoginFB = true);
		File.WriteAllText(Path.Combine(path, "facebook.json"), "{\"id\":\"11\",\"name\":\"Ann\"}");
		TestGame.Start(true, path);
		Assert.Equal(SocialController.StateLogin.ERROR, FBController.Instance._stateLogin);
		Assert.Equal(SocialController.StateLogin.NONE, Firebase_Auth.Instance._stateLogin);
	}

	[Fact]
	public void CoinPackDailyOfferCountsDownOnItsPanelThenThePanelGoes()
	{
		DateTime end = DateTime.Now.AddSeconds(2);
		TestGame.Start(false, TestGame.SaveWith(save =>
		{
			save._dailyFlow._enable = true;
			save._dailyFlow._typePromo = PromotionConfig.Promotion.Coin_Pack;
			save._dailyFlow._timeEnd = end;
		}));
		HudController hud = HudController.Instance;
		// The countdown text is set and the dialog's No button can be pressed, so the offer is up.
		TestGame.Run(() => hud._hudDailyFlow._strTime.text != "" && hud._dialog._btNo.interactable);
		// The end time is two seconds away, so the text starts "00:00:0".
		Assert.StartsWith("00:00:0", hud._hudDailyFlow._strTime.text);
		hud._dialog.OnButtonNo();
		TestGame.Run(() => !hud._dialog.gameObject.activeSelf);
		// The end time uses the wall clock, so real time has to pass before frames can remove the
		// panel.
		Thread.Sleep(end - DateTime.Now);
		TestGame.Run(() => hud._hudDailyFlow == null);
	}

	[Fact]
	public void RecordModeRunWritesItsActionsAndForcePlayReplaysThemWithTheIntro()
	{
		// The record file is deleted, so the replay holds only the actions from this run.
		File.Delete(Path.Combine(AppContext.BaseDirectory, "Assets/GamePlay/Resources/Design/recordPlay.txt"));
		TestGame.Start();
		AutoPlayAction auto = AutoPlayAction._this;
		MainCharacter character = MainCharacter._this;
		auto.DesignMode = AutoPlayAction.enumDesignMode.ModeRecord;
		HudController.Instance.StartGameClick(true);
		// Three frames between actions place them at different positions in the record.
		EngineLoop.Run(3);
		character.Jump();
		EngineLoop.Run(3);
		character.TouchLeftBegin();
		EngineLoop.Run(3);
		HudManager._this.OnButtonTapToMainMenu();

		auto.DesignMode = AutoPlayAction.enumDesignMode.ModeForcePlayRecord;
		HudController.Instance.StartGameClick(true);
		// Entries for none are dropped. Jump then left is expected, in that order.
		Assert.Equal(new[] { A.jump, A.left }, auto.ListAutoPlayPosition.Select(p => p.Action).Where(a => a != A.none));
		TestGame.Run(() => !auto.IsPlayingRecord());
		Assert.True(character._isJump);
		// After the left touch is replayed, _touch is expected to be -1.
		Assert.Equal(-1, character._touch);
		Assert.True(auto.ListIntroText[1].gameObject.activeSelf);
	}
}
