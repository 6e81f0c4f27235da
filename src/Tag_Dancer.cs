/*
 * Reloads the dancer HUD with the saved chosen character and that character's skin.
 */
using UnityEngine;

public class Tag_Dancer : MonoBehaviour
{
	public void Load()
	{
		int indexChar = SaveGame._this.dataSaveDetail._characterChoosing;
		HudDancer.Instance.ReLoadCharacter(indexChar, SaveGame._this.GetSkinCharacterPlaying(indexChar));
	}
}
