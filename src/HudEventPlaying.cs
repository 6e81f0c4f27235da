/*
 * Shows the event countdown and a free-play marker that follows the saved _playFree flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HudEventPlaying : MonoBehaviour
{
	public Text _strTime;
	public GameObject _free;

	public void UpdateTimeCoolDown(TimeSpan time)
	{
		_strTime.text = HudPromo.GetStringTime(time);
	}

	public void Config()
	{
		_free.SetActive(SaveGame._this.dataSaveDetail._specialEvent._playFree);
	}
}
