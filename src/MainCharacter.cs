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
		return "Avatar_" + indexChar + "_" + indexSkin;
	}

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
			_transform.position += new Vector3(_touch * _speed * deltaTime, 0, _speed * deltaTime);
		}
	}

	public void Jump()
	{
		_isJump = true;
	}

	public void JumpEnd()
	{
		_isJump = false;
	}

	public void TouchLeftBegin()
	{
		_touch = -1;
	}

	public void TouchLeftEnd()
	{
		_touch = 0;
	}

	public void TouchRightBegin()
	{
		_touch = 1;
	}

	public void TouchRightEnd()
	{
		_touch = 0;
	}
}
