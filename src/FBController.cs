/*
 * Runs the Facebook login as a chain of callbacks. Login initialises the SDK if needed, then
 * requests read permissions. OnLogin asks for the player's profile, OnMe writes the id, name and
 * avatar URL into SocialController's _myInfo, and OnFriends collects the friend ids. _stateLogin
 * goes WAITING, then COMPLETE only after the friend list is stored; any error sets ERROR and ends
 * the chain, so callers poll this field.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json.Linq;

public class FBController : MonoBehaviour
{
	public static FBController Instance = null;

	public SocialController.StateLogin _stateLogin;
	public List<string> _listFriendID = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void Login()
	{
		_stateLogin = SocialController.StateLogin.WAITING;
		if (FB.IsInitialized)
			LogIn();
		else
			FB.Init(LogIn);
	}

	void LogIn()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLogin);
	}

	void OnLogin(ILoginResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
			_stateLogin = SocialController.StateLogin.ERROR;
		else
			FB.API("/me?fields=id,name,picture", HttpMethod.GET, OnMe);
	}

	void OnMe(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			_stateLogin = SocialController.StateLogin.ERROR;
			return;
		}
		JObject me = JObject.Parse(result.RawResult);
		UserInfo info = SocialController.Instance._myInfo;
		info._FB_ID = (string)me["id"];
		info._Name = (string)me["name"];
		info._AvatarURL = (string)me.SelectToken("picture.data.url");
		FB.API("/me/friends", HttpMethod.GET, OnFriends);
	}

	void OnFriends(IGraphResult result)
	{
		// The list is cleared before the error check, so a failed friends request leaves it empty
		// rather than stale.
		_listFriendID.Clear();
		if (!string.IsNullOrEmpty(result.Error))
		{
			_stateLogin = SocialController.StateLogin.ERROR;
			return;
		}
		// Only the id of each entry under "data" is kept.
		foreach (JToken friend in JObject.Parse(result.RawResult)["data"])
			_listFriendID.Add((string)friend["id"]);
		_stateLogin = SocialController.StateLogin.COMPLETE;
	}
}
