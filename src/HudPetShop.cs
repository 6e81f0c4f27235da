/*
 * Keeps the pet shop's current pet and slot; shop indices map one to one onto pet indices.
 */
using UnityEngine;

public class HudPetShop : MonoBehaviour
{
	public static HudPetShop Instance = null;

	public int _currentIndex;
	public int _slotChoose;
	public int _petShow;

	void Awake()
	{
		Instance = this;
	}

	public int GetIndexPetByShop(int indexShop)
	{
		return indexShop;
	}

	public void ReLoadPet(int indexPet, int slot)
	{
		_currentIndex = indexPet;
		_petShow = indexPet;
		_slotChoose = slot;
	}
}
