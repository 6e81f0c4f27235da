/*
 * Singleton holding a flag for whether touch input is allowed.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour
{
	public static TouchControl _this = null;

	public bool _canTouch;

	void Awake()
	{
		_this = this;
	}

	public void SetTouchControlCanTouch(bool canTouch)
	{
		_canTouch = canTouch;
	}
}
