/*
 * Shows a power-up's saved level and keeps the next level in _lvlUpgrade, so saved level 2 shows
 * "2" and sets 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeInterface : MonoBehaviour
{
	public SaveGame.PowerUp.enumPowerUp _type;
	public int _lvlUpgrade;
	public Text _strLevel;

	public void LoadPower()
	{
		int level = SaveGame._this.dataSaveDetail._listPowerUp[(int)_type]._level;
		_lvlUpgrade = level + 1;
		_strLevel.text = level.ToString();
	}
}
