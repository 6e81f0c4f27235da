/*
 * Reloads the world HUD with the saved played world.
 */
using UnityEngine;

public class Tag_World : MonoBehaviour
{
	public void Load()
	{
		HudWorld.Instance.LoadWorldInfo(SaveGame._this.dataSaveDetail._worldPlay);
	}
}
