/*
 * Syncs the save file with Firebase Storage at saves/<Auth_ID>/<FILE_NAME>. CreateReference builds
 * that path from _myInfo._Auth_ID and must run before SyncDataSave. The newer copy wins by
 * _timeSave. Callers wait on _syncComplete and then read resultSyn.
 */
using UnityEngine;
using System.IO;
using System.Text;
using Firebase.Storage;
using Firebase.Extensions;

public class Firebase_Storage : MonoBehaviour
{
	public static Firebase_Storage Instance = null;

	public SaveGame.SynResult resultSyn;
	public bool _syncComplete;
	StorageReference _reference;

	void Awake()
	{
		Instance = this;
	}

	public void CreateReference()
	{
		_reference = FirebaseStorage.DefaultInstance.RootReference.Child("saves/" + SocialController.Instance._myInfo._Auth_ID + "/" + SaveGame.FILE_NAME);
	}

	public void SyncDataSave()
	{
		_syncComplete = false;
		// Downloads at most 1024 * 1024 = 1,048,576 bytes.
		_reference.GetBytesAsync(1024 * 1024).ContinueWithOnMainThread(task =>
		{
			if (!task.IsFaulted)
			{
				string json = Encoding.UTF8.GetString(task.Result);
				// Only a strictly later server _timeSave overwrites the local file. A failed
				// download, or an equal or older server copy, falls through to uploading the local
				// save.
				if (JsonUtility.FromJson<SaveGame.DataSaveDetail>(json)._timeSave > SaveGame._this.dataSaveDetail._timeSave)
				{
					File.WriteAllText(SaveGame.GetPath(), json);
					resultSyn = SaveGame.SynResult.ServerIsNew;
					_syncComplete = true;
					return;
				}
			}
			resultSyn = SaveGame.SynResult.LocalIsNew;
			// _syncComplete is set when the upload task ends, whatever its outcome.
			_reference.PutBytesAsync(Encoding.UTF8.GetBytes(JsonUtility.ToJson(SaveGame._this.dataSaveDetail))).ContinueWithOnMainThread(upload => _syncComplete = true);
		});
	}
}
