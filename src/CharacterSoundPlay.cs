/*
 * Keeps a sound-on flag and records the last sound name requested.
 */
using UnityEngine;

public class CharacterSoundPlay : MonoBehaviour
{
	public static CharacterSoundPlay _this = null;

	public bool _isSoundOn = true;
	public string _lastSound;

	void Awake()
	{
		_this = this;
	}

	public void SetSoundStatus(bool on)
	{
		_isSoundOn = on;
	}

	/// <summary>
	/// When sound is off, the name is dropped and _lastSound keeps its previous value.
	/// </summary>
	void PlaySound(string sound)
	{
		if (_isSoundOn)
		{
			_lastSound = sound;
		}
	}

	public void PlaySoundButton()
	{
		PlaySound("button");
	}

	public void PlaySoundFlyingLogo()
	{
		PlaySound("flying_logo");
	}
}
