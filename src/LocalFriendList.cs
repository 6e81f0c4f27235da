/*
 * Stores the friend list as JSON in the app's persistent data folder; Load replaces _listFriend
 * from the file and Save writes it back.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class LocalFriendList : MonoBehaviour
{
	public static LocalFriendList Instance = null;

	public List<UserInfo> _listFriend = new List<UserInfo>();

	/// <summary>
	/// Wrapper object, because JsonUtility serializes objects, not a bare list.
	/// </summary>
	[System.Serializable]
	public class FriendList
	{
		public List<UserInfo> _listFriend = new List<UserInfo>();
	}

	void Awake()
	{
		Instance = this;
	}

	static string GetPath()
	{
		return Path.Combine(Application.persistentDataPath, "friends.json");
	}

	public void Load()
	{
		// A missing file gives an empty list.
		_listFriend = File.Exists(GetPath()) ? JsonUtility.FromJson<FriendList>(File.ReadAllText(GetPath()))._listFriend : new List<UserInfo>();
	}

	public void Save()
	{
		FriendList list = new FriendList();
		list._listFriend = _listFriend;
		File.WriteAllText(GetPath(), JsonUtility.ToJson(list));
	}
}
