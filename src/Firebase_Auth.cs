/*
 * Signs in to Firebase with a Facebook access token and reports progress through _stateLogin.
 */
using UnityEngine;
using Firebase.Auth;
using Firebase.Extensions;

public class Firebase_Auth : MonoBehaviour
{
	public static Firebase_Auth Instance = null;

	public SocialController.StateLogin _stateLogin;

	void Awake()
	{
		Instance = this;
	}

	public void Login(string accessToken)
	{
		_stateLogin = SocialController.StateLogin.WAITING;
		// The continuation runs on the main thread. A faulted sign-in sets ERROR; otherwise the
		// Firebase user id is stored in _myInfo._Auth_ID before COMPLETE is set.
		FirebaseAuth.DefaultInstance.SignInWithCredentialAsync(FacebookAuthProvider.GetCredential(accessToken)).ContinueWithOnMainThread(task =>
		{
			if (task.IsFaulted)
				_stateLogin = SocialController.StateLogin.ERROR;
			else
			{
				SocialController.Instance._myInfo._Auth_ID = task.Result.UserId;
				_stateLogin = SocialController.StateLogin.COMPLETE;
			}
		});
	}
}
