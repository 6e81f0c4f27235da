/*
 * Keeps the player's save as one DataSaveDetail and stores it as JSON in the persistent data
 * folder. DataLoad reads the file or starts a new save, pads its lists to the design tables,
 * writes a new save at once, and then starts the timers on GameManagerConrol, so
 * GameDesign.Instance and GameManagerConrol.Instance must exist before it runs. DataSave stamps
 * the time and writes the whole object, and it also runs when the app pauses or quits. The nested
 * classes hold timed offers, events, rewards and the login streak, and each judges its own state
 * against the local clock.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class SaveGame : MonoBehaviour
{
	public static SaveGame _this = null;
	public const string FILE_NAME = "savegame.json";

	public enum StateTutorial { None, Playing, Complete }
	public enum SynResult { None, NotSupport, ServerIsNew, LocalIsNew }
	public enum enumQuestState { Lock, UnLock, PreCompete, Complete }
	public enum TypeDifficult { Normal, Hard, Insane }

	/// <summary>
	/// Null until DataLoad runs; other components change it in place and call DataSave to keep
	/// their changes.
	/// </summary>
	public DataSaveDetail dataSaveDetail;

	[Serializable]
	public class DataSaveDetail
	{
		public DateTime _timeSave;
		public int currentCoin;
		public int _star;
		public int highScore;
		public bool isMusicOn = true;
		public bool isSoundOn = true;
		public bool isPremium;
		public bool isDoubleCoin;
		public bool _isDoubleStar;
		public bool _isCollector;
		public bool _isShadow = true;
		public bool _isLoginFB;
		public bool _signInGoogle;
		public bool _beginShowAds;
		public bool _showBeginning = true;
		public bool _notifyPromo;
		public bool isNewUserApr2017;
		public bool isShowAskNotify;
		public float _timeShowAds;
		public int RatingState;
		public int ActionPlay;
		public int _stateConvertTrophy;
		public int _dataCloudStatus;
		public int _numTimeShift;
		public int _numActiveCoin;
		public int _numHeadStart;
		public int _numDoubleScore;
		public int _trophy;
		public int _worldPlay;
		public int _characterChoosing;
		public int _petChoosing;
		public StateTutorial StateTutorial;
		public TypeDifficult _typeCurrentPlay;
		public float achivementSecondPlay;
		public float achivementScorePointOnAir;
		public float achivementCountPerfectJump;
		public float achivementCountPerfectLanding;
		public float achivementCoinCollect;
		public float achivementTrophyTake;
		public DailyFlow _dailyFlow = new DailyFlow();
		public RetensionFlow _retentionFlow = new RetensionFlow();
		public WeeklyEvent _weeklyEvent = new WeeklyEvent();
		public SpecialEvent _specialEvent = new SpecialEvent();
		public StarRule _starRule = new StarRule();
		public DailyReward _dailyReward = new DailyReward();
		public DayLogin _dayLogin = new DayLogin();
		/// <summary>
		/// Padded by FitLists to the design table size; each load marks entry 0 owned with skin 0.
		/// </summary>
		public List<CharacterShopDetail> listCharacterShop = new List<CharacterShopDetail>();
		public List<PetDetail> _listPet = new List<PetDetail>();
		public List<PowerUp> _listPowerUp = new List<PowerUp>();
		public List<WorldDetail> _listWorld = new List<WorldDetail>();
		public List<AchivementDetail> listAchivementDetail = new List<AchivementDetail>();
	}

	[Serializable]
	public class CharacterShopDetail
	{
		public int state;
		/// <summary>
		/// Four skins per character, indexed by skin number; true means owned.
		/// </summary>
		public bool[] _skin = new bool[4];
		public int _skinChoose;
	}

	[Serializable]
	public class PetDetail
	{
		public bool _unlock;
		/// <summary>
		/// Three slots per pet.
		/// </summary>
		public bool[] _slot = new bool[3];
	}

	[Serializable]
	public class PowerUp
	{
		public enum enumPowerUp { Coin_Magnet, Star_Magnet, Timeshift, Head_Start }
		public int _level;
	}

	[Serializable]
	public class WorldDetail
	{
		public bool _unlock;
	}

	[Serializable]
	public class AchivementDetail
	{
		/// <summary>
		/// New achievements start in the UnLock state.
		/// </summary>
		public enumQuestState state = enumQuestState.UnLock;
		public float _percent;
	}

	[Serializable]
	public class DailyFlow
	{
		public PromotionConfig.Promotion _typePromo;
		public DateTime _timeEnd;
		public bool _enable;

		/// <summary>
		/// Enabled only while the flag is set and the end time still lies ahead.
		/// </summary>
		public bool IsEnable()
		{
			return _enable && _timeEnd > DateTime.Now;
		}

		public void Close()
		{
			_enable = false;
		}
	}

	[Serializable]
	public class RetensionFlow
	{
		public enum Status { UNLOCK, ACTIVE, BOUGHT, CLOSE }
		public Status _state;
		public PromotionConfig.Promotion _typePromo;
		public DateTime _timeEnd;

		public bool IsEnable()
		{
			// Only an ACTIVE flow whose end time lies ahead counts.
			return _state == Status.ACTIVE && _timeEnd > DateTime.Now;
		}

		public void Close()
		{
			// Only an active flow closes; UNLOCK and BOUGHT stay as they are.
			if (_state == Status.ACTIVE)
				_state = Status.CLOSE;
		}
	}

	[Serializable]
	public class WeeklyEvent
	{
		public DateTime _timeEnd;

		public bool IsEnable()
		{
			// Running while the end time lies ahead.
			return _timeEnd > DateTime.Now;
		}
	}

	[Serializable]
	public class SpecialEvent
	{
		public DateTime _timeEnd;
		public DateTime _timeResetDay;
		public bool _playFree;

		public bool IsEnable()
		{
			return _timeEnd > DateTime.Now;
		}

		public bool CheckFreeOnSunday()
		{
			// Uses the device's local day of the week.
			return DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		}

		public void SetPlayFree()
		{
			_playFree = true;
			// Free play lasts until the next local midnight.
			_timeResetDay = DateTime.Today.AddDays(1);
		}
	}

	[Serializable]
	public class StarRule
	{
		public enum State { NONE, COOL_DOWN }
		public State _state;
		public bool _active = true;
		public DateTime _timeNext;

		public void Reset()
		{
			// Leaves _timeNext as it is.
			_state = State.NONE;
			_active = true;
		}
	}

	[Serializable]
	public class DailyReward
	{
		public enum State { _LOCK, _ACTIVE, _COLLECTED }
		public State _state;
		public State _stateVip14;
		public DateTime _nextTime;
		public DateTime _nextTimeVip;
	}

	[Serializable]
	public class DayLogin
	{
		public DateTime _lastDay;
		public int _numDay;

		public void SetDayLogin()
		{
			// Counts consecutive login days: a login the day after _lastDay adds one, a gap resets
			// the count to 1, and a second login on the same day changes nothing; e.g. a streak of
			// 3 last seen yesterday becomes 4.
			if (_lastDay.Date != DateTime.Today)
			{
				_numDay = (_lastDay.Date == DateTime.Today.AddDays(-1)) ? _numDay + 1 : 1;
				_lastDay = DateTime.Today;
			}
		}
	}

	void Awake()
	{
		_this = this;
	}

	public static string GetPath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	public void DataLoad()
	{
		string path = GetPath();
		// A missing file means a first run.
		bool isNew = !File.Exists(path);
		if (!isNew)
		{
			dataSaveDetail = JsonUtility.FromJson<DataSaveDetail>(File.ReadAllText(path));
			Debug.Log("SaveGame: loaded " + path);
		}
		else
		{
			dataSaveDetail = new DataSaveDetail();
			Debug.Log("SaveGame: new save");
		}
		// Padding must come before the first save and before any code indexes the lists.
		FitLists();
		if (isNew)
			DataSave();
		GameManagerConrol game = GameManagerConrol.Instance;
		// The update timers start only after the data is in place.
		game.StartUpdateTimeStarRule();
		game.StartUpdateSaveOff();
		game.StartUpdateSpecialOffer();
		game.StartUpdateTimeSpecialEvent();
		game.StartUpdateTimeResetSpecialEvent();
		game.StartUpdateDailyReward();
		game.StartUpdateVip14();
	}

	void FitLists()
	{
		GameDesign design = GameDesign.Instance;
		Fit(dataSaveDetail.listCharacterShop, design._FileSkyDance_Character._SheetCharacter._propertyDetail.Length);
		Fit(dataSaveDetail._listPet, design._FileSkyDance_Pets._SheetPets._propertyDetail.Length);
		Fit(dataSaveDetail._listWorld, design._FileSkyDance_World._SheetWorld._propertyDetail.Length);
		Fit(dataSaveDetail._listPowerUp, Enum.GetValues(typeof(PowerUp.enumPowerUp)).Length);
		Fit(dataSaveDetail.listAchivementDetail, design._FileSkyDance_Challenges._Sheetachievements.totalData);
		// Every load marks the first character owned (state 1) with skin 0, and unlocks the first
		// world.
		dataSaveDetail.listCharacterShop[0].state = 1;
		dataSaveDetail.listCharacterShop[0]._skin[0] = true;
		dataSaveDetail._listWorld[0]._unlock = true;
	}

	/// <summary>
	/// Only grows a list with default entries and never trims it: a save with 5 characters against
	/// a table of 8 gains 3 new ones.
	/// </summary>
	static void Fit<T>(List<T> list, int count) where T : new()
	{
		while (list.Count < count)
			list.Add(new T());
	}

	public void DataSave()
	{
		dataSaveDetail._timeSave = DateTime.Now;
		File.WriteAllText(GetPath(), JsonUtility.ToJson(dataSaveDetail));
	}

	void OnApplicationPause(bool pause)
	{
		// Saves when the app goes to the background, not when it resumes.
		if (pause)
			DataSave();
	}

	void OnApplicationQuit()
	{
		DataSave();
	}

	public int GetCoinConvertTroply()
	{
		// e.g. 3 trophies at 50 coins per trophy give 150.
		return dataSaveDetail._trophy * GameDesignParam.Instance._coinPerTrophy;
	}

	public TextureManager.WorldMap GetCurrentWorldPlay()
	{
		return GetWorldPlay(dataSaveDetail._worldPlay);
	}

	public TextureManager.WorldMap GetWorldPlay(int index)
	{
		// The index is cast straight to WorldMap, so the world order in the save must follow the
		// enum.
		return (TextureManager.WorldMap)index;
	}

	public int GetSkinCharacterPlaying(int indexChar)
	{
		return dataSaveDetail.listCharacterShop[indexChar]._skinChoose;
	}

	public void SetUnlockCharacter(int indexChar, int skin, bool unlock)
	{
		CharacterShopDetail character = dataSaveDetail.listCharacterShop[indexChar];
		character._skin[skin] = unlock;
		// Unlocking any skin marks the character owned (state 1); locking a skin leaves the state
		// unchanged.
		character.state = unlock ? 1 : character.state;
	}

	public void SetCharacterChoosing(int indexChar, int skin)
	{
		dataSaveDetail._characterChoosing = indexChar;
		// Each character remembers its own chosen skin.
		dataSaveDetail.listCharacterShop[indexChar]._skinChoose = skin;
	}

	public void SetPetChoosing(int indexPet)
	{
		// Choosing a pet also unlocks it.
		dataSaveDetail._listPet[indexPet]._unlock = true;
		dataSaveDetail._petChoosing = indexPet;
	}
}
