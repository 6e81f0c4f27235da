using UnityEngine;
using System.Collections;

public class SocialController : MonoBehaviour
{
	public static SocialController Instance = null;

	public enum StateLogin { NONE, WAITING, COMPLETE, CANCEL, ERROR }

	public UserInfo _myInfo = new UserInfo();
	public int stateLogin;
	float _timeOut;

	void Awake()
	{
		Instance = this;
	}

	public void StarCheckTimeOut(float time)
	{
		_timeOut = Time.time + time;
	}

	public bool CheckTimeOut()
	{
		return Time.time >= _timeOut;
	}

	public void LoginFacebook()
	{
	}

	public void LoginFriebase()
	{
	}

	public IEnumerator ProcessLoginFBInGame()
	{
		yield return null;
	}
}
