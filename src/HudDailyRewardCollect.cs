/*
 * Shows one daily reward slot, plain or VIP as _isVip14 picks: a collect button while its saved
 * state is _ACTIVE, otherwise a countdown text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HudDailyRewardCollect : MonoBehaviour
{
	public bool _isVip14;
	public Text _strTime;
	public GameObject _btCollect;

	public void UpdateTimeCoolDown(TimeSpan time)
	{
		_strTime.text = HudPromo.GetStringTime(time);
	}

	public void UpdateTime(TimeSpan time)
	{
		UpdateTimeCoolDown(time);
	}

	public void ConfigValue()
	{
		SaveGame.DailyReward reward = SaveGame._this.dataSaveDetail._dailyReward;
		// e.g. _isVip14 true with _stateVip14 at _COLLECTED hides the button and shows the timer.
		bool active = (_isVip14 ? reward._stateVip14 : reward._state) == SaveGame.DailyReward.State._ACTIVE;
		_btCollect.SetActive(active);
		_strTime.gameObject.SetActive(!active);
	}

	public void Config()
	{
		ConfigValue();
	}
}
