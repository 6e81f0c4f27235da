/*
 * Singleton that drives social login. ProcessLoginFBInGame starts a Facebook login and waits frame
 * by frame while FBController reports WAITING. On COMPLETE it marks the save as logged in and
 * writes it. The time-out is stored as an absolute Time.time deadline.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;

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

	public void StartCheckTimeOut(float time)
	{
		_timeOut = Time.time + time;
	}

	public bool CheckTimeOut()
	{
		return Time.time >= _timeOut;
	}

	public void LoginFacebook()
	{
		_myInfo._Score = SaveGame._this.dataSaveDetail.highScore;
		FBController.Instance.Login();
	}

	public void LoginFirebase()
	{
		// Call this only after a Facebook login has set the current access token.
		Firebase_Auth.Instance.Login(AccessToken.CurrentAccessToken.TokenString);
	}

	public IEnumerator ProcessLoginFBInGame()
	{
		LoginFacebook();
		while (FBController.Instance._stateLogin == StateLogin.WAITING)
			yield return null;
		if (FBController.Instance._stateLogin == StateLogin.COMPLETE)
		{
			SaveGame._this.dataSaveDetail._isLoginFB = true;
			SaveGame._this.DataSave();
		}
		stateLogin = 0;
	}
}
