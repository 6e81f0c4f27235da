/*
 * Shows the weekly event countdown and a play button that is visible only while the special
 * event's end time lies ahead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HudWeeklyEvent : MonoBehaviour
{
	public Text _strTime;
	public GameObject _btPlay;

	public string GetStringTime(TimeSpan time)
	{
		_strTime.text = HudPromo.GetStringTime(time);
		return _strTime.text;
	}

	public void ConfigValue()
	{
		_btPlay.SetActive(SaveGame._this.dataSaveDetail._specialEvent.IsEnable());
	}

	public void OnButtonPlay()
	{
		// Marks the run as an event run before the run selection dialog opens.
		HudController.Instance._playEvent = true;
		HudController.Instance._dialog.InitDialog(Dialog.TypeDialog.Sellect_Run, "Select Run", "");
	}
}
