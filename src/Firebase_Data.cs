using UnityEngine;

public class Firebase_Data : MonoBehaviour
{
	public static Firebase_Data Instance = null;

	public enum StateInfo { NONE, NO_RECOD, SUCCESS, ERROR }

	public StateInfo _stateLoadMe;

	void Awake()
	{
		Instance = this;
	}

	public void CheckCreateUser(UserInfo info)
	{
	}

	public void GetFriend()
	{
	}
}
