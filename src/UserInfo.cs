/*
 * Serializable player record with identifiers, profile links, a score and challenge flags.
 * UpdateScore keeps only the best score seen.
 */
using System;

[Serializable]
public class UserInfo
{
    public string _Name;
    public string _Auth_ID;
    public string _FB_ID;
    public string _AvatarURL;
    public string _DataURL;
    public double _Score;
    public ulong _TimeStamp;
    //For rank score challenge
    public int _rankVSfriend;
    public bool _localFriend = false;
    public bool _passChallenge = false;

    public UserInfo()
    {
        // Fields hold the literal text "null", not null references, so string calls on them do not
        // throw.
        _Auth_ID = "null"; _FB_ID = "null";
        _Name = "null"; _AvatarURL = "null";
        _DataURL = "null"; _Score = 0;
        _passChallenge = false;
    }

    public UserInfo(string id,  string fbid, string name, string avatar, string url, double score)
    {
        _Auth_ID = id; _FB_ID = fbid;
        _Name = name; _AvatarURL = avatar;
        _DataURL = url; _Score = score;
    }

    /// <summary>
    /// Replaces the score only when the new one is strictly higher and reports whether it changed:
    /// 120 over 100 gives true, while 100 over 100 gives false.
    /// </summary>
    public bool UpdateScore(double score)
    {
        if(score > _Score)
        {
            _Score = score;
            return true;
        }
        return false;
    }
}
