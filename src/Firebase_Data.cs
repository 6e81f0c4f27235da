/*
 * Keeps player records under "users/<Auth_ID>" in the Realtime Database. CheckCreateUser either
 * reads the server record or creates it, and GetFriend filters all records down to Facebook
 * friends. Results come back on the main thread, and progress is reported through _stateLoadMe.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Database;
using Firebase.Extensions;

public class Firebase_Data : MonoBehaviour
{
	public static Firebase_Data Instance = null;

	public enum StateInfo { NONE, NO_RECOD, SUCCESS, ERROR }

	public StateInfo _stateLoadMe;

	void Awake()
	{
		Instance = this;
	}

	DatabaseReference Users()
	{
		return FirebaseDatabase.DefaultInstance.RootReference.Child("users");
	}

	public void CheckCreateUser(UserInfo info)
	{
		_stateLoadMe = StateInfo.NONE;
		DatabaseReference me = Users().Child(info._Auth_ID);
		me.GetValueAsync().ContinueWithOnMainThread(task =>
		{
			// When a record exists, only its _Score is taken into the local info, through
			// UpdateScore.
			if (task.Result.Exists)
			{
				info.UpdateScore(JsonUtility.FromJson<UserInfo>(task.Result.GetRawJsonValue())._Score);
				_stateLoadMe = StateInfo.SUCCESS;
			}
			else
			{
				// When no record exists, the local info is written as JSON and NO_RECOD is set at
				// once, without waiting for the write to finish.
				me.SetRawJsonValueAsync(JsonUtility.ToJson(info));
				_stateLoadMe = StateInfo.NO_RECOD;
			}
		});
	}

	public void GetFriend()
	{
		// Reads every user record, then keeps those whose _FB_ID is in FBController's friend list,
		// so that list has to be filled first.
		Users().GetValueAsync().ContinueWithOnMainThread(task =>
		{
			List<UserInfo> list = new List<UserInfo>();
			foreach (DataSnapshot child in task.Result.Children)
			{
				UserInfo user = JsonUtility.FromJson<UserInfo>(child.GetRawJsonValue());
				if (FBController.Instance._listFriendID.Contains(user._FB_ID))
					list.Add(user);
			}
			// The result replaces the local friend list and is saved straight away.
			LocalFriendList.Instance._listFriend = list;
			LocalFriendList.Instance.Save();
		});
	}
}
