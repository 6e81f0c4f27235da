/*
 * Keeps a music on/off flag and the name of the track meant to play. The main-menu track is set
 * only while music is on.
 */
using UnityEngine;

public class SoundBackGroundManager : MonoBehaviour
{
	public static SoundBackGroundManager _this = null;

	public bool _isMusicOn = true;
	public string _currentMusic;

	void Awake()
	{
		_this = this;
	}

	public void SetMusicStatus(bool on)
	{
		_isMusicOn = on;
	}

	public void SetBackgroundMusicMainMenu()
	{
		_currentMusic = _isMusicOn ? "main_menu" : null;
	}

	public void StopBackGroundMusic()
	{
		_currentMusic = null;
	}
}
