using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System;
using UnityEngine;
#if UNITY_ANDROID
using GooglePlayGames.Android;
#endif
public class GoogleService : MonoBehaviour
{
    public static GoogleService _this;
    bool _isAuthenticated;
    private void Awake()
    {
        _this = this;
        _isAuthenticated = false;
    }
    void Start()
    {
        InitGooglePlays();
    }
    public void InitGooglePlays()
    {
        Debug.Log("<==# 1111 #==> " + "InitGooglePlay");
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().RequestServerAuthCode(false).RequestIdToken().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }
    public bool IsAuthenticated()
    {
        if (!_isAuthenticated)
        {
            _isAuthenticated = Social.localUser.authenticated;
        }
        return _isAuthenticated;
    }
    public void SignInManual(Action<bool> signInCallBack)
    {
        Debug.Log("<==# 2222 #==> " + "SignInManual");
        Social.localUser.Authenticate(isSuccess =>
        {
            if (isSuccess)
            {
                _isAuthenticated = true;
                string token = PlayGamesPlatform.Instance.GetIdToken();
                Debug.Log($"<==##==> isLoginSuccess: {isSuccess}");
                Debug.Log($"<==##==> token received: {!string.IsNullOrEmpty(token)}");
                Debug.Log($"<==##==> xGET ID TOKEN 1 received: {!string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).GetIdToken())}");
                Debug.Log($"<==##==> xGet ID TOKEN 2 received: {!string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).mPlatform.GetIdToken())}");
                Debug.Log($"<==##==> xGet ID TOKEN 3 received: {!string.IsNullOrEmpty(PlayGamesPlatform.Instance.GetIdToken())}");
            }
            signInCallBack(isSuccess);
        });

    }
    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        _isAuthenticated = false;
    }
    public void ReportScore(long score, string leaderBoardId)
    {
        if (IsAuthenticated())
        {
            Social.ReportScore(score, leaderBoardId, (success) =>
            {
                if (success)
                    Debug.Log($"<==##==> Report score {score} to leaderboard {leaderBoardId}");
                else
                    Debug.Log($"<==##==> FAIL : Report score {score} to leaderboard {leaderBoardId}");
            });
        }
        else
        {
            Debug.Log("<==##==> Report score fail -> not login");
        }
    }
    public void ShowLeaderBoard()
    {
        if (IsAuthenticated())
        {
            Social.ShowLeaderboardUI();
            Debug.Log("<==##==> ShowLeaderBoard");
        }
        else
        {
            Debug.Log("<==##==> ShowLeaderBoard fail -> not login");
        }
    }
    public void ShowAchievements()
    {
        if (IsAuthenticated())
        {
            Social.ShowAchievementsUI();
            Debug.Log("<==##==> ShowAchievements");
        }
        else
        {
            Debug.Log("<==##==> ShowAchievements fail -> not login");
        }
    }
    public void ReportAchivement(string achivementId, double progress, System.Action<bool> onComplete)
    {
        if (IsAuthenticated())
        {
            Social.ReportProgress(achivementId, progress, (bool success) =>
            {
                onComplete.Invoke(success);
            });
        }
        else
        {
            onComplete(false);
        }
    }
}
