using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class HudController : MonoBehaviour
{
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

	List<ScreenStatus> _listScreen = new List<ScreenStatus>();

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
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
		_listScreen.RemoveAt(_listScreen.Count - 1);
	}

	public void SetDoneAppear()
	{
		_currentTypeAppear = TypeAppear.None;
	}

	public void UpdateAppear()
	{
	}

	public bool CheckDoneEffecctMainMenu(bool mainMenu)
	{
		return mainMenu == (GetLastScreenStatus() == ScreenStatus._MAINMENU);
	}

	public void OnButtonAndroidBackKey()
	{
		if (_dialog.gameObject.activeInHierarchy)
		{
			_dialog.OnButtonNo();
		}
		else if (_isPlayGame)
		{
			_isPauseGame = true;
		}
		else
		{
			_dialog.InitDialog(Dialog.TypeDialog.Quit_Game, "Quit Game", "Do you want to quit the game?");
		}
	}

	public void BuyIAPProduct(string productId)
	{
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
	}

	public void StartGameClick(bool selected)
	{
		_listScreen.Clear();
		_listScreen.Add(ScreenStatus._PLAYGAME);
		_mainMenu.SetActive(false);
		_isPlayGame = true;
		HudManager._this._hudPlay.SetActive(true);
		MainCharacter._this.Init();
		AutoPlayAction auto = AutoPlayAction._this;
		if (auto.DesignMode == AutoPlayAction.enumDesignMode.ModeRecord)
		{
			auto.Init();
			auto.StartRecord();
		}
		else if (auto.DesignMode == AutoPlayAction.enumDesignMode.ModeForcePlayRecord)
		{
			auto.ListAutoPlayPosition = (List<AutoPlayAction.AutoPlayPositionStore>)new BinaryFormatter().Deserialize(new MemoryStream(Resources.Load<TextAsset>("Design/recordPlay").bytes));
			auto.StartPlayRecord();
		}
	}

	public void PlayEvent()
	{
		StartGameClick(true);
	}
}
