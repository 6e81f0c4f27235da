/*
 * Handles main menu buttons: the settings panel shows only after its own button, the shop button
 * pushes the character screen, and play opens run selection as a normal run.
 */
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
		if (type == TypeButton.BT_Shop)
		{
			// Pushing _DANCER lets the back key close the shop.
			HudController.Instance.AddScreen(HudController.ScreenStatus._DANCER);
			HudCharacterShop.Instance.InitIn();
			HudCharacterShop.Instance.InitShop();
		}
		else if (type == TypeButton.BT_Play)
		{
			// HudWeeklyEvent sets this true for event runs; a menu play clears it.
			HudController.Instance._playEvent = false;
			HudController.Instance._dialog.InitDialog(Dialog.TypeDialog.Sellect_Run, "Select Run", "");
		}
	}
}
