/*
 * Shows how many of one single-use item the save data holds, picked by the item's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleUseInterface : MonoBehaviour
{
	public enum TypeSingleUse { Timeshifft, CoinMagnet, DoubleScore, HeadStart }

	public TypeSingleUse _type;
	public Text _strNum;

	public void LoadInfo()
	{
		SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
		// The order must match TypeSingleUse, so DoubleScore (index 2) reads _numDoubleScore.
		int[] num = { data._numTimeShift, data._numActiveCoin, data._numDoubleScore, data._numHeadStart };
		_strNum.text = num[(int)_type].ToString();
	}
}
