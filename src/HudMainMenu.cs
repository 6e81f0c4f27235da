using UnityEngine;

public class HudMainMenu : MonoBehaviour
{
	public static HudMainMenu Instance = null;

	public enum TypeButton { BT_Play, BT_Shop, BT_Setting }

	public GameObject _notify;
	public GameObject _setting;

	void Awake()
	{
		Instance = this;
	}

	public void OnButtonClick(TypeButton type)
	{
		_setting.SetActive(type == TypeButton.BT_Setting);
	}
}
