using UnityEngine;

public class Firebase_Storage : MonoBehaviour
{
	public static Firebase_Storage Instance = null;

	public SaveGame.SynResult resultSyn;
	public bool _syncComplete;

	void Awake()
	{
		Instance = this;
	}

	public void CreateReference()
	{
	}

	public void SyncDataSave()
	{
	}
}
