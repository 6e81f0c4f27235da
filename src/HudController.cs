/*
 * Drives the menu side of the HUD: it keeps a stack of screen states, picks which one-time dialog
 * to show on the main menu, handles the back key and the return to the app, grants purchased
 * currency and starts a run. The last entry of _listScreen is the current screen; Init resets the
 * stack to the main menu and StartGameClick resets it to play. Every dialog goes through the
 * shared _dialog. UpdateAppear shows at most one dialog at a time, and the next can only appear
 * after SetDoneAppear clears _currentTypeAppear. Saved data is read from and written to
 * SaveGame._this.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class HudController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; other components reach the HUD through it, so it is null until this object
	/// wakes.
	/// </summary>
	public static HudController Instance = null;

	public enum ScreenStatus { _MAINMENU, _PLAYGAME, _DIALOG, _DANCER, _SHOP, _SCREEN_EVENT }
	public enum TypeAppear { None, Dialog_Login, Dialog_Ask_Notify, Dialog_Unlock_Mode, Promotion }
	public enum TypeOpenChest { _Character_LikeFB }

	public Dialog _dialog;
	public CanvasGroup _fadeInOut;
	public CanvasGroup _opacityScreen;
	public GameObject _mainMenu;
	public GameObject _topLeft;
	public GameObject _topRight;
	public GameObject _enterGame;
	public GameObject _midHud;
	public GameObject _boost;
	public HudPromo _hudDailyFlow;
	public HudPromo _hudRetentionFlow;
	public HudWeeklySaveOff _hudWeeklySaveOff;
	public HudWeeklyEvent _hudWeeklyEvent;
	public HudEventPlaying _hudEventPlaying;
	public HudDailyRewardCollect _hudDailyRewardCollect;
	public HudDailyRewardCollect _vip14;
	public VarLike _varLike = new VarLike();

	public bool _isPlayGame;
	public bool _isPauseGame;
	public bool _hasHudPlayGame;
	public bool _isRestartGame;
	public bool _playEvent;
	public bool _canTouchShop = true;
	public bool _addBuyIAP;
	public string _ProductID;
	public int _charTelePort = -1;
	public PromotionConfig.Promotion _typePromo;
	public TypeAppear _currentTypeAppear;

	/// <summary>
	/// Stack of screens with the top at the end; GetLastScreenStatus and RemoveLastScreen need it
	/// non-empty, and Init and StartGameClick each leave exactly one entry.
	/// </summary>
	List<ScreenStatus> _listScreen = new List<ScreenStatus>();
	// What has appeared in this session: each at most once.
	List<TypeAppear> _listAppeared = new List<TypeAppear>();

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		// Clearing first drops any stacked screens, e.g. [_PLAYGAME] becomes [_MAINMENU].
		_listScreen.Clear();
		_listScreen.Add(ScreenStatus._MAINMENU);
		_mainMenu.SetActive(true);
		_topLeft.SetActive(true);
		_topRight.SetActive(true);
		_enterGame.SetActive(true);
	}

	public void InitMidHud()
	{
		_midHud.SetActive(true);
		// Copies each flow's saved promotion type into its panel, so each panel shows the offer
		// its flow holds.
		_hudDailyFlow._typePromo = SaveGame._this.dataSaveDetail._dailyFlow._typePromo;
		_hudRetentionFlow._typePromo = SaveGame._this.dataSaveDetail._retentionFlow._typePromo;
	}

	public void SetOffBoost()
	{
		_boost.SetActive(false);
	}

	public void PlayOut_TopLeft()
	{
		_topLeft.SetActive(false);
	}

	public void PlayOut_TopRight()
	{
		_topRight.SetActive(false);
	}

	public void SetOut_Enter_Game()
	{
		_enterGame.SetActive(false);
	}

	public void SetIn_Exit_Game()
	{
		_enterGame.SetActive(true);
	}

	public ScreenStatus GetLastScreenStatus()
	{
		// Throws if the stack is empty.
		return _listScreen[_listScreen.Count - 1];
	}

	public bool HasScreen(ScreenStatus screen)
	{
		return _listScreen.Contains(screen);
	}

	public void AddScreen(ScreenStatus screen)
	{
		_listScreen.Add(screen);
	}

	public void RemoveLastScreen()
	{
		// Pops the top screen; popping the last entry leaves GetLastScreenStatus with nothing to
		// read.
		_listScreen.RemoveAt(_listScreen.Count - 1);
	}

	public void SetDoneAppear()
	{
		// Frees UpdateAppear to show the next due dialog.
		_currentTypeAppear = TypeAppear.None;
	}

	// Shows the next due dialog on the main menu, in the enum's order. Dialog_Unlock_Mode is not queued:
	// the save records no newly unlocked mode.
	public void UpdateAppear()
	{
		// Only one dialog at a time, and only while the main menu is on top of the stack.
		if (_currentTypeAppear != TypeAppear.None || GetLastScreenStatus() != ScreenStatus._MAINMENU)
			return;
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		// The login dialog needs a network connection and a save that is not yet logged in.
		if (Appear(TypeAppear.Dialog_Login, Application.internetReachability != NetworkReachability.NotReachable && !data._isLoginFB))
		{
			_dialog.InitDialog(Dialog.TypeDialog.Login_FB, "Facebook", "Log in to save your progress and play with your friends.");
		}
		else if (Appear(TypeAppear.Dialog_Ask_Notify, !data.isShowAskNotify))
		{
			_dialog.InitDialog(Dialog.TypeDialog.Ask_Push_Notify, "Notifications", "Do you want to be told about rewards and events?");
		}
		else if (Appear(TypeAppear.Promotion, data._dailyFlow.IsEnable() || data._retentionFlow.IsEnable()))
		{
			// When both flows are running, the daily flow's offer wins.
			_typePromo = data._dailyFlow.IsEnable() ? data._dailyFlow._typePromo : data._retentionFlow._typePromo;
			// Hides the enter-game panel while the promotion dialog is open.
			SetOut_Enter_Game();
			_dialog.InitDialog(Dialog.TypeDialog.Promotion, "", "");
		}
	}

	/// <summary>
	/// Returns true, and marks the type as current and shown, only when it is due and has not been
	/// shown this session. A type that is not due is not recorded, so it can still appear later in
	/// the same session.
	/// </summary>
	bool Appear(TypeAppear type, bool due)
	{
		if (!due || _listAppeared.Contains(type))
			return false;
		_listAppeared.Add(type);
		_currentTypeAppear = type;
		return true;
	}

	// Back from the Like page or the store (_varLike._state 1): the rating thanks, the like closes its dialog
	// and leaves state 2 for its reward.
	void OnApplicationPause(bool pause)
	{
		// Acts only on resume, and only when a page was opened while the state was 1.
		if (pause || _varLike._state != 1)
			return;
		_varLike._state = 0;
		if (_dialog.gameObject.activeSelf && _dialog._type == Dialog.TypeDialog.Ratting)
		{
			_dialog.ThankforRate();
		}
		else if (_dialog.gameObject.activeSelf && _dialog._type == Dialog.TypeDialog.LikeFB)
		{
			_varLike._state = 2;
			_dialog.CloseDialog(true);
		}
	}

	public bool CheckDoneEffecctMainMenu(bool mainMenu)
	{
		// True when the main menu's presence in the stack matches the argument, e.g. false with
		// stack [_PLAYGAME] gives true.
		return mainMenu == HasScreen(ScreenStatus._MAINMENU);
	}

	public void OnButtonAndroidBackKey()
	{
		// Back key priority: close an open dialog, else pause a running game, else leave the
		// character shop, else ask to quit.
		if (_dialog.gameObject.activeInHierarchy)
		{
			_dialog.OnButtonNo();
		}
		else if (_isPlayGame)
		{
			_isPauseGame = true;
		}
		else if (GetLastScreenStatus() == ScreenStatus._DANCER)
		{
			HudCharacterShop.Instance.InitOut();
		}
		else
		{
			_dialog.InitDialog(Dialog.TypeDialog.Quit_Game, "Quit Game", "Do you want to quit the game?");
		}
	}

	public void BuyIAPProduct(string productId)
	{
		// Every row whose Store_ID matches adds its coins and stars, so duplicate rows add up; an
		// unknown id adds nothing, but the save is still written.
		foreach (GameDesign.FileSkyDance_Shop.SheetIAP.PropertyDetail pd in GameDesign.Instance._FileSkyDance_Shop._SheetIAP._propertyDetail)
		{
			if (pd.Store_ID == productId)
			{
				SaveGame._this.dataSaveDetail.currentCoin += pd.coin;
				SaveGame._this.dataSaveDetail._star += pd.star;
			}
		}
		MainTopHud.Instance.UpdateCoin();
		SaveGame._this.DataSave();
	}

	public void AskPushNotification()
	{
		SaveGame._this.dataSaveDetail.isShowAskNotify = true;
	}

	public void LoadOpenReward(TypeOpenChest type)
	{
		// Only a like that OnApplicationPause moved to state 2 pays out, and resetting the state
		// to 0 makes it pay once.
		if (_varLike._state != 2)
			return;
		_varLike._state = 0;
		// The reward is the character the avatar row shows locked until won (type 0).
		int index = System.Array.FindIndex(GameDesign.Instance._FileSkyDance_Character._SheetCharacter._propertyDetail, c => c.type == 0);
		// Unlocks skin 0 of that character and selects it before saving.
		SaveGame._this.SetUnlockCharacter(index, 0, true);
		SaveGame._this.SetCharacterChoosing(index, 0);
		SaveGame._this.DataSave();
	}

	public void StartGameClick(bool selected)
	{
		// A run starts from a single _PLAYGAME screen, dropping whatever menus were stacked.
		_listScreen.Clear();
		_listScreen.Add(ScreenStatus._PLAYGAME);
		_mainMenu.SetActive(false);
		_isPlayGame = true;
		// Clears any pause or restart left over from the previous run.
		_isPauseGame = _isRestartGame = false;
		HudManager._this._hudPlay.SetActive(true);
		// The character is reset before recording or playback begins, so both start from the
		// origin.
		MainCharacter._this.Init();
		AutoPlayAction auto = AutoPlayAction._this;
		if (auto.DesignMode == AutoPlayAction.enumDesignMode.ModeRecord)
		{
			auto.Init();
			auto.StartRecord();
		}
		else if (auto.DesignMode == AutoPlayAction.enumDesignMode.ModeForcePlayRecord)
		{
			// Replaces the recorded positions with the list stored in the Design/recordPlay text
			// asset, then replays them.
			auto.ListAutoPlayPosition = (List<AutoPlayAction.AutoPlayPositionStore>)new BinaryFormatter().Deserialize(new MemoryStream(Resources.Load<TextAsset>("Design/recordPlay").bytes));
			auto.StartPlayRecord();
		}
	}

	public void PlayEvent()
	{
		// An event run starts the same way as a normal run; _playEvent, set beforehand, tells the
		// two apart.
		StartGameClick(true);
	}
}
