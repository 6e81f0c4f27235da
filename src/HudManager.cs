/*
 * Runs the in-game HUD buttons and hooks. It toggles the play panel, reloads saved data into the
 * top bar, and sets HudController's pause and restart flags, which MainCharacter reads.
 */
using UnityEngine;

public class HudManager : MonoBehaviour
{
	public static HudManager _this = null;

	public CanvasGroup _fadeInOut;
	public GameObject _hudPlay;
	public bool hadCheckCompleteQuest;
	public bool _canTouchSkip;

	void Awake()
	{
		_this = this;
	}

	public void Init()
	{
		_hudPlay.SetActive(false);
	}

	public void ReloadFromICloud()
	{
		SaveGame._this.DataLoad();
		MainTopHud.Instance.UpdateCoinScoreStar();
	}

	public void CheckCompleteQuest()
	{
		AchivementConfig._this.ReportAchivement();
	}

	public void ReviveCharacter(bool revive)
	{
		SegmentManager._this.Respawn(revive);
	}

	public void SetCanTouchSkip(bool canTouch)
	{
		_canTouchSkip = canTouch;
	}

	public void OnButtonResume()
	{
		// MainCharacterFixedUpdate resumes moving once this is false.
		HudController.Instance._isPauseGame = false;
	}

	public void OnButtonRestart()
	{
		// Marks the coming run as a restart before the run selection dialog opens.
		HudController.Instance._isRestartGame = true;
		HudController.Instance._dialog.InitDialog(Dialog.TypeDialog.Sellect_Run, "Restart", "");
	}

	public void OnButtonRestartNow()
	{
		HudController.Instance.StartGameClick(true);
	}

	public void OnButtonTapToMainMenu()
	{
		// Hides the play panel and resets the screen stack to the main menu before the recorder is
		// stopped.
		_hudPlay.SetActive(false);
		HudController.Instance._isPlayGame = false;
		HudController.Instance.Init();
		AutoPlayAction._this.EndRecord();
	}
}
