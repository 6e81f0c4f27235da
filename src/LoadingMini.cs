/*
 * Fades a loading overlay toward a target alpha at _speed per second of unscaled time, and turns
 * itself off once it has faded out to zero.
 */
using UnityEngine;

public class LoadingMini : MonoBehaviour
{
	public static LoadingMini Instance = null;

	public CanvasGroup _canvas;
	public float _speed = 4f;
	public bool _isLoading;
	float _target;

	void Awake()
	{
		Instance = this;
	}

	public void SetInLoading(float alpha)
	{
		gameObject.SetActive(true);
		_target = alpha;
		_isLoading = true;
	}

	public void SetOutLoading()
	{
		_target = 0;
		// If the overlay is already inactive, no fade runs, since Update moves alpha only while
		// _isLoading.
		_isLoading = gameObject.activeSelf;
	}

	void Update()
	{
		if (!_isLoading)
			return;
		// Unscaled time keeps the fade going while the game's time scale is zero; at speed 4 and
		// 0.016 s frames the step is 0.064, so going from 0 to 1 takes about 16 frames.
		float step = _speed * Time.unscaledDeltaTime;
		// Snaps to the target when within one step, so alpha lands exactly on it and the equality
		// check below can end the fade.
		_canvas.alpha = Mathf.Abs(_target - _canvas.alpha) <= step ? _target : _canvas.alpha + Mathf.Sign(_target - _canvas.alpha) * step;
		if (_canvas.alpha == _target)
		{
			_isLoading = false;
			gameObject.SetActive(_target > 0);
		}
	}
}
