/*
 * Moves the player through a run and logs its input. Each touch or jump handler records its action
 * with AutoPlayAction before changing state, and the fixed-step update moves the body only while
 * HudController reports a game that is running and not paused.
 */
using UnityEngine;

public class MainCharacter : MonoBehaviour
{
	public static MainCharacter _this = null;

	public Transform _transform;
	public Rigidbody _rigidbody;
	public Light MainLight;
	public GameObject _shadow;
	public GameObject[] _listPet;
	public bool _isJump;
	public int _touch;
	public float _speed = 10f;

	void Awake()
	{
		_this = this;
		_transform = transform;
	}

	public static string GetNameAvatar(int indexChar, int indexSkin)
	{
		// e.g. character 2 with skin 1 gives "Avatar_2_1".
		return "Avatar_" + indexChar + "_" + indexSkin;
	}

	/// <summary>
	/// Puts the character back at the origin with no jump or steering and shows the chosen pet;
	/// StartGameClick calls it before each run.
	/// </summary>
	public void Init()
	{
		_transform.position = Vector3.zero;
		_isJump = false;
		_touch = 0;
		InitPet();
	}

	public void InitPet()
	{
		for (int i = 0; i < _listPet.Length; i++)
		{
			// Only the chosen pet is shown; an index outside the array hides them all.
			_listPet[i].SetActive(i == SaveGame._this.dataSaveDetail._petChoosing);
		}
	}

	public void UpdateShadow(bool show)
	{
		_shadow.SetActive(show);
	}

	public void MainCharacterUpdate(float deltaTime)
	{
	}

	public void MainCharacterFixedUpdate(float deltaTime)
	{
		if (HudController.Instance._isPlayGame && !HudController.Instance._isPauseGame)
		{
			// _touch of -1, 0 or 1 steers left, straight or right at the same speed as forward
			// motion: at speed 10 and a 0.02 s step, a left touch moves 0.2 forward and 0.2 left.
			_transform.position += new Vector3(_touch * _speed * deltaTime, 0, _speed * deltaTime);
		}
	}

	public void Jump()
	{
		// Each input handler logs its action to AutoPlayAction, then sets the flag that the
		// movement reads.
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.jump);
		_isJump = true;
	}

	public void JumpEnd()
	{
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.jumpEnd);
		_isJump = false;
	}

	public void TouchLeftBegin()
	{
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.left);
		_touch = -1;
	}

	public void TouchLeftEnd()
	{
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.leftEnd);
		_touch = 0;
	}

	public void TouchRightBegin()
	{
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.right);
		_touch = 1;
	}

	public void TouchRightEnd()
	{
		AutoPlayAction._this.AddAction(AutoPlayAction.enumAutoPlayAction.rightEnd);
		_touch = 0;
	}
}
