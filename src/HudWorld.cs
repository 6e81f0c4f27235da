/*
 * Shows a lock over the world at the given index until the save marks that world unlocked.
 */
using UnityEngine;

public class HudWorld : MonoBehaviour
{
	public static HudWorld Instance = null;

	public GameObject _lock;
	public int _currentWorld;

	void Awake()
	{
		Instance = this;
	}

	public void LoadWorldInfo(int index)
	{
		_currentWorld = index;
		_lock.SetActive(!SaveGame._this.dataSaveDetail._listWorld[index]._unlock);
	}
}
