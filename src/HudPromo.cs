using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shows one promotion's countdown and provides the time format that the other HUD timers share.
/// </summary>
public class HudPromo : MonoBehaviour
{
	public PromotionConfig.Promotion _typePromo;
	public Text _strTime;

	public void UpdateTimeCoolDown(TimeSpan time)
	{
		_strTime.text = GetStringTime(time);
	}

	public static string GetStringTime(TimeSpan time)
	{
		// Zero or negative time shows as all zeros; with days it reads like "1d 02:03:04",
		// otherwise like "00:05:00" for five minutes.
		if (time.TotalSeconds <= 0)
			return "00:00:00";
		if (time.Days > 0)
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
	}
}
