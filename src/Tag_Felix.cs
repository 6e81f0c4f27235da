/*
 * Reloads the pet shop HUD with the saved chosen pet.
 */
using UnityEngine;

public class Tag_Felix : MonoBehaviour
{
	public void Load()
	{
		HudPetShop.Instance.ReLoadPet(SaveGame._this.dataSaveDetail._petChoosing, 0);
	}
}
