/*
 * Writes the current play type's enum name into the mode text.
 */
using UnityEngine.UI;

public class DialogChangeMode : DialogInterface
{
	public Text _strMode;

	public void ChangeDifficult()
	{
		_strMode.text = SaveGame._this.dataSaveDetail._typeCurrentPlay.ToString();
	}
}
