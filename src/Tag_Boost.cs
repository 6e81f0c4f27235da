/*
 * Refreshes the boost tab by making every upgrade and single-use widget reread the save data.
 */
using UnityEngine;

public class Tag_Boost : MonoBehaviour
{
	public UpgradeInterface[] _listUpgrade;
	public SingleUseInterface[] _listSingleUse;

	public void Load()
	{
		for (int i = 0; i < _listUpgrade.Length; i++)
		{
			_listUpgrade[i].LoadPower();
		}
		for (int i = 0; i < _listSingleUse.Length; i++)
		{
			_listSingleUse[i].LoadInfo();
		}
	}
}
