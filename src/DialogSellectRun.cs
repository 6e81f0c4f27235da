/*
 * Shows the name of the world being played.
 */
using UnityEngine.UI;

public class DialogSellectRun : DialogInterface
{
	public Text _strWorld;

	public void Init()
	{
		// dataSaveDetail._worldPlay is used as the row index into the world sheet loaded by
		// GameDesign.
		_strWorld.text = GameDesign.Instance._FileSkyDance_World._SheetWorld._propertyDetail[SaveGame._this.dataSaveDetail._worldPlay].name;
	}
}
