/*
 * Runs the game's startup and then its per-frame loop from one scene singleton. Until the static
 * LoadComplete flag is set, Update only calls WaitingLoadingUpdate. That is a numbered state
 * machine that initialises subsystems one state per frame, optionally signs in to Google, Facebook
 * and Firebase with timeouts, syncs the save, and finally registers in-app products. After
 * loading, Update forwards character, camera and HUD ticks and runs several one-second countdown
 * timers, which are armed by the public StartUpdate methods. Timers set _mustSaveDataGame instead
 * of saving directly, and Update writes the save once at the end of the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GameManagerConrol : MonoBehaviour
{
	/// <summary>
	/// When false, Start turns off Unity's logger for the whole app.
	/// </summary>
	public bool _debugLog;

	[HideInInspector]
	public bool _weldenexAdsComplete;
	[HideInInspector]
	public bool _downloadIconComplete;
	public WeldenexAdsController.AdsInfo _adsInfo;
	/// <summary>
	/// Current loading step. It starts at 0 in StartLoading and advances by one per frame unless a
	/// case clears _addState; SetState can jump it.
	/// </summary>
	int _stateLoading;
	/// <summary>
	/// Stays 0 until loading decides. 1 means the Facebook step was attempted; 2 means it was
	/// skipped, so state 80 still logs analytics step 4. _passFirebase works the same way for step
	/// 5.
	/// </summary>
	int _passFacebook;
	int _passFirebase;
	/// <summary>
	/// Static, so other components can test whether startup finished; it also gates Update,
	/// FixedUpdate and LateUpdate here.
	/// </summary>
	public static bool LoadComplete;
	/// <summary>
	/// Assigned in Awake, so other objects can reach it from their Start methods.
	/// </summary>
	public static GameManagerConrol Instance = null;
	/// <summary>
	/// Holds the main camera's culling mask while loading state 1 sets the mask to 0, which renders
	/// nothing; state 100 restores it.
	/// </summary>
	int cachedMaskcam = 1;

	public bool _fullControl;
	/// <summary>
	/// Set by any timer that changed save data, including TimePromotion through Instance. Update
	/// saves once and clears it.
	/// </summary>
	bool _mustSaveDataGame;

	#region UpdateTimeStarRule
	bool _starRuleCheck;
	bool _starRuleCheck2;
	/// <summary>
	/// -1 means disarmed and StartUpdateTimeStarRule sets 0 to begin ticking; the other
	/// _timeElapsed fields follow the same convention.
	/// </summary>
	float _timeElapsedStarRule = -1;
	#endregion

	#region UpdateTimeSaveoff
	bool _saveOffCheck;
	float _timeElapsedSaveOff = -1;
	#endregion

	#region UpdateTimeSpecialOffer
	/// <summary>
	/// Created in InitTimePromo during loading. AddTimePromo, HasPromo, UpdatePromo and GetTimeSpan
	/// all expect it to exist already.
	/// </summary>
	List<TimePromotion> _listTimePromo;
	/// <summary>
	/// Counts down to one promotion's end time, refreshing every second. It pushes the remaining
	/// time to each promo widget showing the same promotion type, and closes that promotion once
	/// when time runs out.
	/// </summary>
	public class TimePromotion
	{
		public PromotionConfig.Promotion _type;

		/// <summary>
		/// Last computed remaining time, read through GetTimeSpan; it becomes zero or negative once
		/// the end has passed.
		/// </summary>
		public TimeSpan _timeSpanSpecialOffer;
		/// <summary>
		/// Latch so the expiry actions run once per expiry; it is cleared whenever time remains.
		/// </summary>
		bool _specialOfferCheck;
		float _timeElapsedSpecialOffer = -1;
		DateTime _timeEnd;

		/// <summary>
		/// Constructed disarmed; Start must be called before Update does anything.
		/// </summary>
		public TimePromotion()
		{
			_timeElapsedSpecialOffer = -1;
			_specialOfferCheck = false;
		}

		/// <summary>
		/// Setting elapsed to 1 makes the next Update compute at once instead of waiting a second.
		/// For example, Update(0.02) gives 1.02, which is at least 1, so the span is refreshed on
		/// that frame.
		/// </summary>
		public void Start(PromotionConfig.Promotion type, DateTime timeEnd)
		{
			_timeEnd = timeEnd;
			_type = type;
			_timeElapsedSpecialOffer = 1;
			_specialOfferCheck = false;
		}

		/// <summary>
		/// Re-arms with the existing type and end time and clears the latch, so an already expired
		/// promo runs its expiry step again.
		/// </summary>
		public void Start()
		{
			_timeElapsedSpecialOffer = 1;
			_specialOfferCheck = false;
		}

		/// <summary>
		/// Frame time only decides when to check. Each time the sum reaches one second, the
		/// remaining time is recomputed from the wall clock, so frame-time drift does not shift the
		/// countdown.
		/// </summary>
		public void Update(float _deltaTime)
		{
			if (_timeElapsedSpecialOffer < 0)
				return;
			_timeElapsedSpecialOffer += _deltaTime;
			if (_timeElapsedSpecialOffer >= 1f)
			{
				_timeSpanSpecialOffer = _timeEnd - DateTime.Now;
				_timeElapsedSpecialOffer = 0;
				if (_timeSpanSpecialOffer.TotalSeconds <= 0)
				{
					//remove promo
					if (!_specialOfferCheck)
					{
						// Closes the daily or retention flow only when that flow currently holds
						// this promotion type. Both are checked, so a type held by both closes
						// both.
						if (SaveGame._this.dataSaveDetail._dailyFlow._typePromo == _type)
						{
							SaveGame._this.dataSaveDetail._dailyFlow.Close();
						}
						if(SaveGame._this.dataSaveDetail._retentionFlow._typePromo == _type)
						{
							SaveGame._this.dataSaveDetail._retentionFlow.Close();
						}
						// The widget is destroyed only while the main menu is the last screen; on
						// other screens only the save data changes.
						if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU &&
							HudController.Instance._hudDailyFlow!= null && _type == HudController.Instance._hudDailyFlow._typePromo)
						{
							Destroy(HudController.Instance._hudDailyFlow.gameObject);
							HudController.Instance._hudDailyFlow = null;
						}
						if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU &&
							HudController.Instance._hudRetentionFlow!= null && _type == HudController.Instance._hudRetentionFlow._typePromo)
						{
							Destroy(HudController.Instance._hudRetentionFlow.gameObject);
							HudController.Instance._hudRetentionFlow = null;
						}
						// The nested class reaches the outer private flag through the singleton;
						// the actual save happens in GameManagerConrol.Update.
						GameManagerConrol.Instance._mustSaveDataGame = true;
						_specialOfferCheck = true;
					}
				}
				else
				{
					// Time remains, for instance after Start gave a later end, so the expiry step
					// is allowed again.
					_specialOfferCheck = false;
					if(HudController.Instance._hudDailyFlow!= null && _type == HudController.Instance._hudDailyFlow._typePromo)
					{
						HudController.Instance._hudDailyFlow.UpdateTimeCoolDown(_timeSpanSpecialOffer);
					}
					if(HudController.Instance._hudRetentionFlow!= null && _type == HudController.Instance._hudRetentionFlow._typePromo)
					{
						HudController.Instance._hudRetentionFlow.UpdateTimeCoolDown(_timeSpanSpecialOffer);
					}
					// The open promotion dialog is refreshed only when HudController's current
					// promo type matches this timer's type.
					if(_type == HudController.Instance._typePromo && HudController.Instance._dialog!= null && 
						HudController.Instance._dialog.gameObject.activeSelf && HudController.Instance._dialog._type == Dialog.TypeDialog.Promotion)
					{
						((DialogOffer)(HudController.Instance._dialog.GetDialog())).UpdateTimeCoolDown(_timeSpanSpecialOffer);
					}
					// Every entry in the promo list that shows this type gets the same span.
					if (HudPromos.Instance!= null && HudPromos.Instance.gameObject.activeSelf)
					{
						for (int i = 0; i < HudPromos.Instance._listPromo.Count; i++)
						{
							if (_type == HudPromos.Instance._listPromo[i]._typePromo)
							{
								HudPromos.Instance._listPromo[i].UpdateTimeCoolDown(_timeSpanSpecialOffer);
							}
						}
					}
				}
			}
		}
	}


	#endregion

	#region UpdateTimeSpecialEvent
	public TimeSpan _timeSpecialEvent;
	bool _specialEventCheck;
	bool _specialEventCheck2;
	float _timeElapsedSpecialEvent = -1;
	#endregion

	#region UpdateTimeResetSpecialEvent
	bool _resetSpecialCheck;
	float _timeElapsedResetSpecialEvent = -1;
	public TimeSpan _timeResetSpecialEvent;
	#endregion

	#region UpdateTimeDailyReward
	bool _dailyRewardCheck;
	float _timeElapsedDailyReward = -1;
	public TimeSpan _timeSpanDailyReward;
	#endregion

	#region UpdateTimeVip14
	public TimeSpan _timeSpanVip14;
	bool _vip14Check;
	public float _timeElapsedVip14 = -1;
	#endregion

	/// <summary>
	/// Sets the singleton early so the Start methods of other components can use it.
	/// </summary>
	void Awake()
	{
		Instance = this;

	}

	public Sprite _defaultAvatarSprite;

	/// <summary>
	/// Resets the flags, optionally silences logging, starts ad initialisation and then puts the
	/// loading machine at state 0. Actual loading begins with the first Update.
	/// </summary>
	void Start()
	{
		_weldenexAdsComplete = false;
		_downloadIconComplete = false;
		_fullControl = false;
		_passFacebook = 0;
		_passFirebase = 0;

		if (!_debugLog)
		{
			Debug.unityLogger.logEnabled = false;
		}
		Pine.Unity.AdsManagerController.Instance.InitAds();
		StartLoading();
	}

	void StartLoading()
	{
		_stateLoading = 0;
		LoadComplete = false;
	}

	void UpdateState()
	{
	}

	/// <summary>
	/// Only sets the number. The calling case must keep _addState false, otherwise the increment
	/// after the switch lands one past the target.
	/// </summary>
	void SetState(int x)
	{
		_stateLoading = x;
	}

	/// <summary>
	/// Runs one step per call from Update. States without a case, such as 0, 3, 4 and 6, only
	/// advance. Wait states clear _addState and stay unchanged until their condition holds. For
	/// example, state 0 becomes 1 on the first frame, and case 1 runs on the second frame.
	/// </summary>
	void WaitingLoadingUpdate()
	{
		bool _addState = true;
		switch (_stateLoading)
		{
		case 1:
			{
					LoadingControl.Instance.AddStatePercent(21, true);
					_addState = false;
					// Stores the mask before hiding everything; case 100 puts it back.
					cachedMaskcam = Camera.main.cullingMask;
					Camera.main.cullingMask = 0;
					_addState = true;
			}
			break;
		case 2:
			{
					LoadingControl.Instance.AddStatePercent(22, true);
					_addState = false;
					Debug.Log("WaitingLoadingUpdate");
					//load SaveGame
					SaveGame._this.DataLoad();
					_addState = true;
			}
			break;
		case 5:
			{
					LoadingControl.Instance.AddStatePercent(23, true);
					LocalFriendList.Instance.Load();
					CoinPool._this.Init();
					TrophyManager._this.Init();
					SaveGame._this.dataSaveDetail._dayLogin.SetDayLogin();
					_addState = true;
			}
			break;
		case 8:
			{
					LoadingControl.Instance.AddStatePercent(24, true);
					_addState = false;
					// Loads this world config with false, before InitGame loads the current play
					// world with true.
					SegmentManager._this.LoadSegmentWorldConfig(TextureManager.WorldMap.Mars_Map, false);
					_addState = true;
			}
			break;
		case 10:
			{
					LoadingControl.Instance.AddStatePercent(25, true);
					_addState = false;
					HighJumpHintPool._this.Init();
					_addState = true;
			}
			break;
		case 16:
			{
					LoadingControl.Instance.AddStatePercent(26, true);
					_addState = false;
					SegmentManager._this.Init();
					_addState = true;
			}
			break;
		case 18:
			{
					LoadingControl.Instance.AddStatePercent(27, true);
					_addState = false;
					CameraControl._this.Init();
					_addState = true;
			}
			break;
		case 20:
			{
					LoadingControl.Instance.AddStatePercent(28, true);
					_addState = false;
					HudManager._this.Init();
					_addState = true;
			}
			break;
		case 22:
			{
					LoadingControl.Instance.AddStatePercent(29, true);
					_addState = false;
					HudController.Instance.Init();
					_addState = true;
			}
			break;
		case 24:
			{
					LoadingControl.Instance.AddStatePercent(30, true);
					_addState = false;
					MainTopHud.Instance.Init();
					_addState = true;
			}
			break;
		case 25:
			{
					LoadingControl.Instance.AddStatePercent(31, true);
					_addState = false;
					RelicHudObject._this.Init();
					_addState = true;
			}
			break;
		case 26:
			{
					LoadingControl.Instance.AddStatePercent(32, true);
					_addState = false;
					Firebase_Analytics.Analytics_Init_Game_State(2);
					_addState = true;
			}
			break;
		case 28:
			{
					LoadingControl.Instance.AddStatePercent(33, true);
					_addState = false;
					MainCharacter._this.UpdateShadow(SaveGame._this.dataSaveDetail._isShadow);
					_addState = true;
			}
			break;
		case 29:
			{
					LoadingControl.Instance.AddStatePercent(34, true);
					_addState = false;
					// Relies on the managers, HUDs and save data initialised in earlier states.
					InitGame();
					_addState = true;
			}
			break;
		case 30:
			{
					LoadingControl.Instance.AddStatePercent(35, true);
					_addState = false;
					// When offline, loading jumps straight to 80 and marks both sign-in steps as
					// skipped (2). _addState is false here, so the state stays at 80.
					if (Application.internetReachability == NetworkReachability.NotReachable)
					{
						SetState(80);
						LoadingControl.Instance.AddStatePercent(80, true);

						_passFacebook = 2;
						_passFirebase = 2;
					}
					else
					{
						// step1: sign in google
						Firebase_Analytics.Analytics_Init_Game_State(3);
						// Reset before the attempt, so the flag is true only after this session's
						// sign-in succeeds. The next lines start the 15-second timeout polled by
						// state 35.
						SaveGame._this.dataSaveDetail._signInGoogle = false;
						// Loading continues into states 31 to 35 while sign-in runs; the callback
						// later sets state 40 whatever the result.
						_addState = true;

						// start counting
						SocialController.Instance.StartCheckTimeOut(15);

						GoogleService._this.SignInManual(delegate(bool _success){
							if(_success)
							{
								SaveGame._this.dataSaveDetail._signInGoogle = true;
								LoadingControl.Instance.AddStatePercent(40, true);
								SetState(40);
							}
							else
							{
								LoadingControl.Instance.AddStatePercent(40, true);
								SetState(40);
							}
						});
					}
			}
			break;
		// Waits at 35 until either the sign-in callback jumps to 40 or the timeout passes; after a
		// timeout, states 36 to 39 advance to 40.
		case 35:
			{
					_addState = false;
					if(SocialController.Instance.CheckTimeOut())
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(40, true);
					}
			}
			break;
		case 40:
			{
					_addState = false;
					// When the cloud copy is already known to be newer, the social logins are
					// skipped. Because _addState is also true, the state is set to 80, then
					// incremented to 81, and it moves on toward 98.
					if (Firebase_Storage.Instance.resultSyn == SaveGame.SynResult.ServerIsNew)
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
					else
					{
						//step2: sign into faceboook
						Firebase_Analytics.Analytics_Init_Game_State(4);


						//game started so pass event login facebok
						_passFacebook = 1;
						// Facebook login is attempted only when the save records an earlier
						// Facebook login. Otherwise Firebase is marked skipped and loading jumps
						// to 80.
						if (SaveGame._this.dataSaveDetail._isLoginFB)
						{
							SocialController.Instance.LoginFacebook();
							SocialController.Instance.StartCheckTimeOut(15.0f);
							_addState = true;
							LoadingControl.Instance.AddStatePercent(45, true);
						}
						else
						{
							_passFirebase = 2;
							LoadingControl.Instance.AddStatePercent(80, true);
							SetState(80);

						}


					}

			}
			break;
		// Waits for the Facebook login result: complete moves on toward 50, cancel or error jumps
		// to 80, and any other state keeps waiting.
		case 45:
			{
					_addState = false;
					if(FBController.Instance._stateLogin == SocialController.StateLogin.COMPLETE)
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(50, true);
					}
					else if(FBController.Instance._stateLogin == SocialController.StateLogin.CANCEL || 
						FBController.Instance._stateLogin == SocialController.StateLogin.ERROR)
					{
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}

			}
			break;
		case 50:
			{
					// Marks Firebase as attempted, so state 80 does not log step 5 again.
					_addState = false;
					_passFirebase = 1;
					Firebase_Analytics.Analytics_Init_Game_State(5);
					SocialController.Instance.StartCheckTimeOut(7f);
					//step3: sign in to firebase auththentication
					SocialController.Instance.LoginFirebase();
					_addState = true;
					LoadingControl.Instance.AddStatePercent(55, true);
					
			}
			break;
		case 55:
			{
					_addState = false;
					// On success, a new 7-second timeout starts and CheckCreateUser and GetFriend
					// are called. State 60 then polls _stateLoadMe.
					if(Firebase_Auth.Instance._stateLogin == SocialController.StateLogin.COMPLETE)
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(60, true);
						SocialController.Instance.StartCheckTimeOut(7f);
						Firebase_Data.Instance.CheckCreateUser(SocialController.Instance._myInfo);
						Firebase_Data.Instance.GetFriend();
					}
					else if(Firebase_Auth.Instance._stateLogin == SocialController.StateLogin.CANCEL ||
						Firebase_Auth.Instance._stateLogin == SocialController.StateLogin.ERROR)
					{
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
					else if(SocialController.Instance.CheckTimeOut())
					{
						Firebase_Analytics.Analytics_Firebase_Authentication("Firebase_TimeOut");
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
			}
			break;
		case 60:
			{
					_addState = false;
					// A missing record and a successful read both count as done; only the timeout
					// jumps to 80.
					if(Firebase_Data.Instance._stateLoadMe == Firebase_Data.StateInfo.NO_RECOD)
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(65, true);
					}
					else if(Firebase_Data.Instance._stateLoadMe == Firebase_Data.StateInfo.SUCCESS)
					{
						_addState = true;
						LoadingControl.Instance.AddStatePercent(65, true);
					}
					else if(SocialController.Instance.CheckTimeOut())
					{
						Firebase_Analytics.Analytics_Firebase_Database_GetME("GetMe_TimeOut");
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
			}
			break;
		case 65:
			{
					//step5: creater reference to fiebase storage
					_addState = false;
					// The reference must exist before SyncDataSave runs in state 70.
					Firebase_Storage.Instance.CreateReference();
					_addState = true;
					LoadingControl.Instance.AddStatePercent(70, true);
			}
			break;
		case 70:
			{
					//step6: sysn data
					_addState = false;
					SocialController.Instance.StartCheckTimeOut(10f);
					Firebase_Storage.Instance.SyncDataSave();
					_addState = true; 
					LoadingControl.Instance.AddStatePercent(75, true);
			}
			break;
		case 75:
			{
					_addState = false;
					// When the sync reports a newer server copy, HudManager's ReloadFromICloud
					// runs before moving to 80. A sync timeout also ends at 80.
					if(Firebase_Storage.Instance._syncComplete)
					{
						if(Firebase_Storage.Instance.resultSyn == SaveGame.SynResult.ServerIsNew)
						{
							HudManager._this.ReloadFromICloud();
						}
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
					else if(SocialController.Instance.CheckTimeOut())
					{
						LoadingControl.Instance.AddStatePercent(80, true);
						SetState(80);
					}
			}
			break;
		case 80:
			{
					_addState = false;

					// Logs the skipped steps, so analytics still receives 4 and 5 before 6.
					if(_passFacebook == 2)
					{
						Firebase_Analytics.Analytics_Init_Game_State(4);
					}
					if(_passFirebase == 2)
					{
						Firebase_Analytics.Analytics_Init_Game_State(5);
					}
					_addState = true;
					LoadingControl.Instance.AddStatePercent(98, true);
			}
			break;
		case 98:
			{
					_addState = false;
					// Frees assets and memory left from loading before play starts; state 99 then
					// advances to 100.
					Resources.UnloadUnusedAssets();
					System.GC.Collect();
					_addState = true;
					LoadingControl.Instance.AddStatePercent(99, true);
			}
			break;
		case 100:
			{
					// _addState stays false, so the state remains 100. LoadComplete being set
					// below stops further calls in any case.
					_addState = false;
					HudController.Instance.SetOffBoost();
					SegmentManager._this.Respawn(false);
					Camera.main.cullingMask = cachedMaskcam;

					Firebase_Analytics.Analytics_Init_Game_State(6);

					// While the tutorial is unfinished, the top corners and the game-entry HUD are
					// played out.
					if(SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete)
					{
						HudController.Instance.PlayOut_TopLeft();
						HudController.Instance.PlayOut_TopRight();
						HudController.Instance.SetOut_Enter_Game();
					}

					// Products are registered only here, at the end of loading.
					InitIAPPurchase();
					CameraControl._this.BeginRotate();
					LoadingControl.Instance.AddStatePercent(100, true);

					SaveGame._this.dataSaveDetail._beginShowAds = true;
					LoadComplete = true;

					// Reset so the newer-server-copy path is not taken again this session.
					if(Firebase_Storage.Instance.resultSyn == SaveGame.SynResult.ServerIsNew)
					{
						LoadingMini.Instance.SetOutLoading();
						// khong load lho nay lan nua
						Firebase_Storage.Instance.resultSyn = SaveGame.SynResult.NotSupport;
					}
					CrossPromotionPopup._this.CheckAndLoad();
					CrossPromotionPopup._this.OpenPopupFirstTime();
			}
			break;
		}

		if (_addState)
		{
			_stateLoading++;
			UpdateState();
		}
	}
	/// <summary>
	/// Registers each product from the shop sheet and the promotion config, then starts purchasing
	/// once. All AddProduct calls come before InitializeProductPurchasing.
	/// </summary>
	void InitIAPPurchase() // call after show loading
	{
		int _lastindex = GameDesign.Instance._FileSkyDance_Shop._SheetIAP.totalData;
		for (int i = 0; i < _lastindex; i++)
		{
			GameDesign.FileSkyDance_Shop.SheetIAP.PropertyDetail pd = GameDesign.Instance._FileSkyDance_Shop._SheetIAP._propertyDetail[i];
			UnityEngine.Purchasing.ProductType _type = UnityEngine.Purchasing.ProductType.NonConsumable;
			// Product_Type 1 is consumable and 0 is non-consumable; any other value keeps the
			// NonConsumable default.
			switch (pd.Product_Type)
			{
			case 1:
				{
					_type = UnityEngine.Purchasing.ProductType.Consumable;
				}
				break;
			case 0:
				{
					_type = UnityEngine.Purchasing.ProductType.NonConsumable;
				}
				break;
			}
			Pine.Unity.IAPPurchasing._this.AddProduct(pd.Store_ID, _type, new UnityEngine.Purchasing.IDs
						{
							{pd.Apple_ID, UnityEngine.Purchasing.AppleAppStore.Name},      
							{pd.Google_ID, UnityEngine.Purchasing.GooglePlay.Name},      
						});
		}

		for(int i = 0 ; i < PromotionConfig.Instance._promotionDetail.Length; i++)
		{
			PromotionConfig.PromotionDetail _promoDetail = PromotionConfig.Instance._promotionDetail[i];
			UnityEngine.Purchasing.ProductType _type = UnityEngine.Purchasing.ProductType.Consumable;

			// Promotions are consumable except Remove_Ads and Collector_Pack, which are registered
			// as non-consumable.
			if (_promoDetail._type == PromotionConfig.Promotion.Remove_Ads || _promoDetail._type == PromotionConfig.Promotion.Collector_Pack)
			{
				_type = UnityEngine.Purchasing.ProductType.NonConsumable;
			}

			Pine.Unity.IAPPurchasing._this.AddProduct(_promoDetail._storeID, _type, new UnityEngine.Purchasing.IDs
				{
					{_promoDetail._appleID, UnityEngine.Purchasing.AppleAppStore.Name},      
					{_promoDetail._googleID, UnityEngine.Purchasing.GooglePlay.Name},      
				});
		}

		Pine.Unity.IAPPurchasing._this.InitializeProductPurchasing();
	}

	/// <summary>
	/// Called from loading state 29. Loads design defaults and the saved world, sets tutorial mode,
	/// initialises character, camera, sound and touch, then starts promotion timers before
	/// reconciling the retention flow.
	/// </summary>
	void InitGame()
	{
		GameDesignParam.Instance.LoadDefalutValue();
		SegmentManager._this.LoadSegmentWorldConfig(SaveGame._this.GetCurrentWorldPlay(), true);
		CloudConfig.Instance.SwitchMap(SaveGame._this.GetCurrentWorldPlay());
		// Passing true turns tutorial mode on for players who have not completed it.
		if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete)
		{
			TutorialControl._this.ConfigTutorialState(false);
		}
		else
		{
			TutorialControl._this.ConfigTutorialState(true);
		}
		MainCharacter._this.Init();
		CameraControl._this.BeginRotate();
		MainTopHud.Instance.UpdateCoinScoreStar();
		SoundBackGroundManager._this.SetMusicStatus(SaveGame._this.dataSaveDetail.isMusicOn);
		CharacterSoundPlay._this.SetSoundStatus(SaveGame._this.dataSaveDetail.isSoundOn);
		SoundBackGroundManager._this.SetBackgroundMusicMainMenu();
		TouchControl._this.SetTouchControlCanTouch(true);
		InitTimePromo();

		// If the retention flow offers something the save already shows as owned (collector flag
		// or premium), its state is set to BOUGHT. InitTimePromo has already run by this point.
		switch(SaveGame._this.dataSaveDetail._retentionFlow._typePromo)
		{
		case PromotionConfig.Promotion.Collector_Pack:
			if(SaveGame._this.dataSaveDetail._isCollector)
			{
				SaveGame._this.dataSaveDetail._retentionFlow._state = SaveGame.RetensionFlow.Status.BOUGHT;
			}
			break;
		case PromotionConfig.Promotion.Remove_Ads:
			if(SaveGame._this.dataSaveDetail.isPremium)
			{
				SaveGame._this.dataSaveDetail._retentionFlow._state = SaveGame.RetensionFlow.Status.BOUGHT;
			}
			break;
		}

		HudController.Instance.InitMidHud();
	}

	/// <summary>
	/// Before loading ends, only the loading machine runs. Afterwards Update ticks the character,
	/// handles the back key, carries out a pending purchase, runs the countdown timers and saves at
	/// most once per frame.
	/// </summary>
	void Update()
	{
		if (!LoadComplete)
		{
			WaitingLoadingUpdate();

			return;
		}

		if (MainCharacter._this != null)
		{
			MainCharacter._this.MainCharacterUpdate(Time.deltaTime);
		}

		// The ads timer accumulates only when the save's new-user flag is set.
		if(SaveGame._this.dataSaveDetail.isNewUserApr2017)
		{
			SaveGame._this.dataSaveDetail._timeShowAds += Time.deltaTime;
		}



		// On Android the back button arrives as Escape. An open cross-promotion popup takes it
		// before anything else.
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			if(CrossPromotionPopup._this.gameObject.activeInHierarchy)
			{
				CrossPromotionPopup._this.ClosePopup();
			}
			else
			if (HudController.Instance._isPlayGame)
			{
				// During play, back works only when the game is not paused and either no gameplay
				// HUD is up or a dialog is visible.
				if (!HudController.Instance._isPauseGame && 
					(!HudController.Instance._hasHudPlayGame || (HudController.Instance._dialog!= null && HudController.Instance._dialog.gameObject.activeInHierarchy))
				)
				{
					HudController.Instance.OnButtonAndroidBackKey();
				}
			}
			else
			{
				if(HudController.Instance.CheckDoneEffecctMainMenu(true))
				{
					HudController.Instance.OnButtonAndroidBackKey();
				}
			}
		}
		// The HUD sets this flag for a purchase request and the purchase runs here; the flag is
		// then cleared so it runs once.
		if(HudController.Instance._addBuyIAP)
		{
			HudController.Instance.BuyIAPProduct(HudController.Instance._ProductID);
			HudController.Instance._addBuyIAP = false;

			LoadingMini.Instance.SetOutLoading();
		}

		// Countdown timers advance only outside gameplay, and their elapsed values freeze during
		// play. The promo timer is the exception while a promotion dialog is open, so that
		// dialog's countdown keeps moving.
		if (!HudController.Instance._isPlayGame)
		{
			UpdateTimeSpecialOffer(Time.deltaTime);
			UpdateTimeSaveoff(Time.deltaTime);
			UpdateTimeStarRule(Time.deltaTime);
			UpdateTimeSpecialEvent(Time.deltaTime);
			UpdateTimeResetSpecialEvent(Time.deltaTime);
			UpdateTimeDailyReward(Time.deltaTime);
			UpdateTimeVip14(Time.deltaTime);
			HudController.Instance.UpdateAppear();
		}
		else
		if(HudController.Instance._dialog!= null && HudController.Instance._dialog.gameObject.activeSelf &&
			HudController.Instance._dialog._type == Dialog.TypeDialog.Promotion)
		{
			UpdateTimeSpecialOffer(Time.deltaTime);
		}
		
		// All timers that changed data this frame share this one save.
		if (_mustSaveDataGame)
		{
			SaveGame._this.DataSave();
			_mustSaveDataGame = false;
		}
	}

    /// <summary>
    /// Physics step for the character, skipped until loading is complete.
    /// </summary>
    void FixedUpdate()
    {
        if (!LoadComplete)
        {
            return;
        }

        if (MainCharacter._this != null)
        {
            MainCharacter._this.MainCharacterFixedUpdate(Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Runs after all Updates; the camera goes first, then the top HUD.
    /// </summary>
    void LateUpdate()
    {
        if (!LoadComplete)
        {
            return;
        }
     

        if (CameraControl._this != null)
        {
            CameraControl._this.CameraLateUpdate();
        }

        if (MainTopHud.Instance != null)
        {
            MainTopHud.Instance.TopHudLateUpdate();
        }
    }

	#region UpdateTimeStarRule
	/// <summary>
	/// Checks once a second. If the rule is cooling down and its next time has passed, it is
	/// reactivated once. In any state other than cooling down, the method returns without further
	/// checks.
	/// </summary>
	void UpdateTimeStarRule(float _deltaTime)
	{
		if(_timeElapsedStarRule < 0)
			return;
		_timeElapsedStarRule += _deltaTime;
		if(_timeElapsedStarRule >= 1f)
		{
			_timeElapsedStarRule = 0;
			if(SaveGame._this.dataSaveDetail._starRule._state == SaveGame.StarRule.State.COOL_DOWN)
			{
				if ((SaveGame._this.dataSaveDetail._starRule._timeNext - DateTime.Now).TotalSeconds <= 0)
				{
					if(!_starRuleCheck)
					{
						SaveGame._this.dataSaveDetail._starRule._active = true;
						SaveGame._this.dataSaveDetail._starRule._state = SaveGame.StarRule.State.NONE;
						_mustSaveDataGame = true;
						_starRuleCheck = true;
					}
					return;
				
				}
				else 
				{
					_starRuleCheck = false;
				}
			}
			else
			{
				return;
			}
			// Compares calendar dates only, ignoring time of day; the reset runs once, latched by
			// _starRuleCheck2.
			if(DateTime.Now.Date > SaveGame._this.dataSaveDetail._starRule._timeNext.Date)
			{
				if(!_starRuleCheck2)
				{
					SaveGame._this.dataSaveDetail._starRule.Reset();
					_mustSaveDataGame = true;
					_starRuleCheck2 = true;
				}
			}
			else
			{
				_starRuleCheck2 = false;
			}
		}
	}

	/// <summary>
	/// Arms the star rule timer; the first check happens about one second later.
	/// </summary>
	public void StartUpdateTimeStarRule()
	{
		_timeElapsedStarRule = 0;
		_starRuleCheck = false;
		_starRuleCheck2 = false;
	}

	#endregion

	#region UpdateTimeSaveoff
	/// <summary>
	/// Once the weekly event's end has passed and it is no longer enabled, its main-menu widget is
	/// removed once and the game saves. The latch clears while time remains.
	/// </summary>
	void UpdateTimeSaveoff(float _deltaTime)
	{
		if(_timeElapsedSaveOff < 0)
			return;
		_timeElapsedSaveOff += _deltaTime;
		if(_timeElapsedSaveOff >= 1f)
		{
			_timeElapsedSaveOff = 0;
			if((SaveGame._this.dataSaveDetail._weeklyEvent._timeEnd - DateTime.Now).TotalSeconds<=0)
			{
				if(!SaveGame._this.dataSaveDetail._weeklyEvent.IsEnable() && !_saveOffCheck)
				{
					if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU && 
						HudController.Instance._hudWeeklySaveOff!= null )
					{
						Destroy(HudController.Instance._hudWeeklySaveOff.gameObject);
						HudController.Instance._hudWeeklySaveOff = null;
					}
					_mustSaveDataGame = true;
					_saveOffCheck = true;
				
				}

			}
			else
			{
				_saveOffCheck = false;
			}
		}
	}
	/// <summary>
	/// Arms only on Monday, and only when the weekly event's remaining whole days are 0 or less.
	/// TimeSpan.Days truncates toward zero: 23 hours left gives 0 and arms, while 1 day 2 hours
	/// gives 1 and does not.
	/// </summary>
	public void StartUpdateSaveOff()
	{
		_timeElapsedSaveOff = -1;
		if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
		{
			if((SaveGame._this.dataSaveDetail._weeklyEvent._timeEnd - DateTime.Now).Days <=0 )
			{
				// if now on new event weekly but storage cloud is old, nomatter time out
				_timeElapsedSaveOff = 0;
				_saveOffCheck = false;
			}
		}
	}
	#endregion

	#region UpdateTimeSpecialOffer
	/// <summary>
	/// Called once from InitGame. Mirrors the saved notify flag on the menu badge, then starts
	/// timers for an enabled daily flow and for a retention flow whose state is not UNLOCK.
	/// </summary>
	void InitTimePromo()
	{
		if(_listTimePromo == null)
		{
            _listTimePromo = new List<TimePromotion>();
		}
		if(SaveGame._this.dataSaveDetail._notifyPromo)
		{
			HudMainMenu.Instance._notify.gameObject.SetActive(true);
		}
		else
		{
			HudMainMenu.Instance._notify.gameObject.SetActive(false);
		}
		if(SaveGame._this.dataSaveDetail._dailyFlow.IsEnable())
		{
			TimePromotion _timePromo = new TimePromotion();
			_timePromo.Start(SaveGame._this.dataSaveDetail._dailyFlow._typePromo, SaveGame._this.dataSaveDetail._dailyFlow._timeEnd);
			_listTimePromo.Add(_timePromo);
		}
		if(SaveGame._this.dataSaveDetail._retentionFlow._state != SaveGame.RetensionFlow.Status.UNLOCK)
		{
			TimePromotion _timePromo = new TimePromotion();
			_timePromo.Start(SaveGame._this.dataSaveDetail._retentionFlow._typePromo, SaveGame._this.dataSaveDetail._retentionFlow._timeEnd);
			_listTimePromo.Add(_timePromo);
		}
	}

	/// <summary>
	/// Keeps one timer per promotion type. An existing type gets its end time replaced and is
	/// re-armed rather than duplicated.
	/// </summary>
	public void AddTimePromo(PromotionConfig.Promotion type, DateTime timeEnd)
	{
		if(!HasPromo(type))
		{
			TimePromotion _timePromo = new TimePromotion();
			_timePromo.Start(type, timeEnd);
			_listTimePromo.Add(_timePromo);
		}
		else
		{
			UpdatePromo(type, timeEnd);
		}
	}

	bool HasPromo(PromotionConfig.Promotion type)
	{
		for(int i = 0; i < _listTimePromo.Count; i++)
		{
			if(_listTimePromo[i]._type == type)
				return true;
		}
		return false;
	}

	void UpdatePromo(PromotionConfig.Promotion type, DateTime timeEnd)
	{
		for(int i = 0; i < _listTimePromo.Count; i++)
		{
			if(_listTimePromo[i]._type == type)
			{
				_listTimePromo[i].Start(type, timeEnd);
				break;
			}
		}
	}

	/// <summary>
	/// Returns the span the matching timer last computed, refreshed once a second while timers run;
	/// an unknown type gives a zero TimeSpan.
	/// </summary>
	public TimeSpan GetTimeSpan(PromotionConfig.Promotion type)
	{
		TimeSpan _timeSpan;
		_timeSpan = new TimeSpan();
		for(int i = 0; i < _listTimePromo.Count; i++)
		{
			if(_listTimePromo[i]._type == type)
			{
				_timeSpan = _listTimePromo[i]._timeSpanSpecialOffer;
				break;
			}
		}
		return _timeSpan;
	}

	/// <summary>
	/// After ticking every promo timer, syncs the menu badge to the save's notify flag, and the
	/// shop badge too when the shop is open. Badges change only when they differ from the flag.
	/// </summary>
	void UpdateTimeSpecialOffer(float _deltaTime)
	{
        if (_listTimePromo != null)
        {
            for (int i = 0; i < _listTimePromo.Count; i++)
            {
                _listTimePromo[i].Update(_deltaTime);
            }
        }
		if(!HudMainMenu.Instance._notify.gameObject.activeSelf)
		{
			if(SaveGame._this.dataSaveDetail._notifyPromo)
			{
				HudMainMenu.Instance._notify.gameObject.SetActive(true);
				if(HudShopNew.Instance!= null && HudShopNew.Instance.gameObject.activeSelf)
				{
					HudShopNew.Instance._notify.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if(!SaveGame._this.dataSaveDetail._notifyPromo)
			{
				HudMainMenu.Instance._notify.gameObject.SetActive(false);
				if(HudShopNew.Instance!= null && HudShopNew.Instance.gameObject.activeSelf)
				{
					HudShopNew.Instance._notify.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Re-arms every promo timer with its existing end time and clears the expiry latches.
	/// </summary>
	public void StartUpdateSpecialOffer()
	{
        if (_listTimePromo != null)
        {
            for (int i = 0; i < _listTimePromo.Count; i++)
            {
                _listTimePromo[i].Start();
            }
        }
	}
	#endregion

	#region UpdateTimeSpecialEvent
	/// <summary>
	/// Shows the special event's remaining time on the main-menu widget each second. At expiry, a
	/// disabled event has its widget removed once; an event still enabled has its widget
	/// reconfigured once. Both latches clear while time remains.
	/// </summary>
	void UpdateTimeSpecialEvent(float _deltaTime)
	{
		if(_timeElapsedSpecialEvent < 0)
			return;
		_timeElapsedSpecialEvent += _deltaTime;
		if(_timeElapsedSpecialEvent >= 1f)
		{
			_timeElapsedSpecialEvent = 0;
			_timeSpecialEvent = SaveGame._this.dataSaveDetail._specialEvent._timeEnd - DateTime.Now;
			if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU && 
				HudController.Instance._hudWeeklyEvent!= null )
			{
				HudController.Instance._hudWeeklyEvent.GetStringTime(_timeSpecialEvent);
			}
			if((_timeSpecialEvent).TotalSeconds<=0)
			{
				if(!SaveGame._this.dataSaveDetail._specialEvent.IsEnable() )
				{
					if(!_specialEventCheck)
					{
						if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU && 
							HudController.Instance._hudWeeklyEvent!= null ) 
						{
							Destroy(HudController.Instance._hudWeeklyEvent.gameObject);
							HudController.Instance._hudWeeklyEvent = null;
						}
						_mustSaveDataGame = true;
						_specialEventCheck = true;
					}

				}
				else if(!_specialEventCheck2 && HudController.Instance._hudWeeklyEvent!= null)
				{
					HudController.Instance._hudWeeklyEvent.ConfigValue();
					_specialEventCheck2 = true;
				}
			}
			else
			{
				_specialEventCheck = false;
				_specialEventCheck2 = false;
			}
		}
	}

	/// <summary>
	/// Arms on Monday or Sunday when the weekly event's remaining whole days are 0 or less,
	/// truncated as in StartUpdateSaveOff.
	/// </summary>
	public void StartUpdateTimeSpecialEvent()
	{
		_timeElapsedSpecialEvent = -1;
		if (DateTime.Now.DayOfWeek == DayOfWeek.Monday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
		{
			if((SaveGame._this.dataSaveDetail._weeklyEvent._timeEnd - DateTime.Now).Days <=0 )
			{
				// if now on new event weekly but storage cloud is old, nomatter time out
				_specialEventCheck = false;
				_specialEventCheck2 = false;
				_timeElapsedSpecialEvent = 0;
			}
		}
	}
	#endregion

	#region UpdateTimeResetSpecialEvent

	/// <summary>
	/// Counts down to the special event's reset time. Once per expiry it grants a free play unless
	/// CheckFreeOnSunday returns true, reconfigures the widget on the main menu, and saves.
	/// </summary>
	void UpdateTimeResetSpecialEvent(float _deltaTime)
	{
		if(_timeElapsedResetSpecialEvent < 0)
			return;
		_timeElapsedResetSpecialEvent += _deltaTime;
		if(_timeElapsedResetSpecialEvent >= 1f)
		{
			_timeElapsedResetSpecialEvent = 0;
			_timeResetSpecialEvent = SaveGame._this.dataSaveDetail._specialEvent._timeResetDay - DateTime.Now;
			if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._SCREEN_EVENT && 
				HudController.Instance._hudEventPlaying!= null )
			{
				// The cooldown text is refreshed only while the event screen is the last screen.
				HudController.Instance._hudEventPlaying.UpdateTimeCoolDown(_timeResetSpecialEvent);
			}
			if((_timeResetSpecialEvent).TotalSeconds<=0)
			{
				if(!_resetSpecialCheck)
				{
					if(!SaveGame._this.dataSaveDetail._specialEvent.CheckFreeOnSunday())
					{
						SaveGame._this.dataSaveDetail._specialEvent.SetPlayFree();
					}
					if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU && 
						HudController.Instance._hudEventPlaying!= null )
					{
						HudController.Instance._hudEventPlaying.Config();
					}
					_mustSaveDataGame = true;
					_resetSpecialCheck = true;
				}
			}
			else
			{
				_resetSpecialCheck = false;
			}
		}
	}

	/// <summary>
	/// Arms the reset timer and clears its latch, so the reset can fire again.
	/// </summary>
	public void StartUpdateTimeResetSpecialEvent()
	{
		_resetSpecialCheck = false;
		_timeElapsedResetSpecialEvent = 0;
	}
	#endregion

	#region CheckWeldenexAds
	/// <summary>
	/// Starts only after the ads info has loaded (_weldenexAdsComplete); otherwise the image keeps
	/// its current sprite.
	/// </summary>
	public void SetIcon(Image icon)
	{
		if(_weldenexAdsComplete)
		{
			StartCoroutine(DownloadIcon(icon, _adsInfo.icon));
		}
	}
	/// <summary>
	/// Waits for the request, then builds a sprite from the whole texture with a centred pivot and
	/// resizes the image to fit it. Errors are logged and leave _downloadIconComplete false.
	/// </summary>
	IEnumerator DownloadIcon(Image icon, String url)  
	{
		using WWW www = new WWW(url);
		yield return www;
		if(www.isDone && www.bytesDownloaded >0)
		{
			try
			{
				icon.sprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
				icon.SetNativeSize();
				_downloadIconComplete = true;
			}
			catch(Exception err)
			{
				Debug.Log ( "DownloadAvatar: " + err );
			}
		}
	}
	#endregion

	#region UpdateTimeDailyReward
	/// <summary>
	/// Each second, recomputes the time to the next daily reward and sends it to the collect widget
	/// if present. At zero it sets the reward active, refreshes the widget on the main menu and
	/// saves, once per expiry.
	/// </summary>
	void UpdateTimeDailyReward(float _deltaTime)
	{
		if(_timeElapsedDailyReward < 0)
			return;
		_timeElapsedDailyReward += _deltaTime;
		if(_timeElapsedDailyReward >= 1f)
		{
			_timeElapsedDailyReward = 0;
			_timeSpanDailyReward = SaveGame._this.dataSaveDetail._dailyReward._nextTime - DateTime.Now;
			if(HudController.Instance._hudDailyRewardCollect!= null)
			{
				HudController.Instance._hudDailyRewardCollect.UpdateTimeCoolDown(_timeSpanDailyReward);
			}
			if((_timeSpanDailyReward).TotalSeconds<=0)
			{
				if(!_dailyRewardCheck)
				{
					SaveGame._this.dataSaveDetail._dailyReward._state = SaveGame.DailyReward.State._ACTIVE;
					if(HudController.Instance.GetLastScreenStatus() == HudController.ScreenStatus._MAINMENU && 
						HudController.Instance._hudDailyRewardCollect!= null )
					{
						HudController.Instance._hudDailyRewardCollect.ConfigValue();
					}
					_mustSaveDataGame = true;
					_dailyRewardCheck = true;
				}
			}
			else
			{
				_dailyRewardCheck = false;
			}
		}
	}

	/// <summary>
	/// Arms the daily reward timer and clears its latch.
	/// </summary>
	public void StartUpdateDailyReward()
	{
		_timeElapsedDailyReward = 0;
		_dailyRewardCheck = false;
	}
	#endregion

	#region UpdateTimeVip14
	/// <summary>
	/// Same pattern for the VIP reward using _nextTimeVip. The widget's time updates only while it
	/// is active, but Config runs on expiry whatever the screen.
	/// </summary>
	void UpdateTimeVip14(float _deltaTime)
	{
		if(_timeElapsedVip14 < 0)
			return;
		_timeElapsedVip14 += _deltaTime;
		if(_timeElapsedVip14 >= 1f)
		{
			_timeElapsedVip14 = 0;
			_timeSpanVip14 = SaveGame._this.dataSaveDetail._dailyReward._nextTimeVip - DateTime.Now;
			if(HudController.Instance._vip14.gameObject.activeSelf)
			{
				HudController.Instance._vip14.UpdateTime(_timeSpanVip14);
			}
			if((_timeSpanVip14).TotalSeconds<=0)
			{
				if(!_vip14Check)
				{
					SaveGame._this.dataSaveDetail._dailyReward._stateVip14 = SaveGame.DailyReward.State._ACTIVE;
					HudController.Instance._vip14.Config();

					_mustSaveDataGame = true;
					_vip14Check = true;
				}
			}
			else
			{
				_vip14Check = false;
			}
		}
	}

	/// <summary>
	/// Arms the VIP timer; the first check happens about one second later.
	/// </summary>
	public void StartUpdateVip14()
	{
		_vip14Check = false;
		_timeElapsedVip14 = 0;
	}
	#endregion
}
