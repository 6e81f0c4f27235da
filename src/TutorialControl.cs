/*
 * Singleton that shows or hides the tutorial object by activating it.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour
{
	public static TutorialControl _this = null;

	public GameObject _tutorial;

	void Awake()
	{
		_this = this;
	}

	public void ConfigTutorialState(bool show)
	{
		_tutorial.SetActive(show);
	}
}
