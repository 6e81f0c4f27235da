/*
 * Holds the camera's blur toggle and an optional spin; Init must run before rotating, since it
 * caches Camera.main.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static CameraControl _this = null;

	public GameObject _blur;
	public bool _isRotate;
	public bool _isIntro;
	public float _speedRotate = 10f;
	Camera _camera;

	void Awake()
	{
		_this = this;
	}

	public void Init()
	{
		_camera = Camera.main;
		_isRotate = false;
	}

	public void BeginRotate()
	{
		_isRotate = true;
	}

	/// <summary>
	/// This is not Unity's LateUpdate, so it runs only when called. At _speedRotate 10 and a 0.02 s
	/// frame, the camera turns 0.2 degrees about Y.
	/// </summary>
	public void CameraLateUpdate()
	{
		if (_isRotate)
		{
			_camera.transform.Rotate(0, _speedRotate * Time.deltaTime, 0);
		}
	}

	public void EnableBlurCamera()
	{
		_blur.SetActive(true);
	}

	public void DisableBlurCamera()
	{
		_blur.SetActive(false);
	}

	public void EndIntroMode()
	{
		_isIntro = false;
	}
}
