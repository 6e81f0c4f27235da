/*
 * Shows loading progress as a filled bar and a percent text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingControl : MonoBehaviour
{
	public static LoadingControl Instance = null;

	public Image _bar;
	public Text _strPercent;
	public int _percent;

	void Awake()
	{
		Instance = this;
	}

	public void AddStatePercent(int percent, bool show)
	{
		_percent = percent;
		// e.g. 50 fills half the bar and reads "50%"; reaching 100, or passing show as false,
		// hides the object.
		_bar.fillAmount = percent / 100f;
		_strPercent.text = percent + "%";
		gameObject.SetActive(show && percent < 100);
	}
}
