// Stands in for LeanTween: alphaCanvas, moveLocalX/Y and value tweens with setEase/setOnUpdate, moving from the
// current value over the time, stepped each frame by the engine stand-in's EngineLoop.Tick with scaled time.
using System;
using UnityEngine;

/// <summary>
/// Each tween hooks its Update onto EngineLoop.Tick when built and unhooks after the frame that
/// sets the end value; this enum holds only four of LeanTween's many ease types.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeInOutQuad, easeOutQuart }

public class LTDescr
{
	readonly float _from, _to, _time;
	readonly Action<float> _set;
	float _passed;
	LeanTweenType _ease = LeanTweenType.linear;
	Action<float> _onUpdate;

	internal LTDescr(float from, float to, float time, Action<float> set)
	{
		_from = from;
		_to = to;
		_time = time;
		_set = set;
		EngineLoop.Tick += Update;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		_ease = easeType;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		_onUpdate = onUpdate;
		return this;
	}

	static float Ease(LeanTweenType ease, float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case LeanTweenType.easeOutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
			default: return t;
		}
	}

	void Update()
	{
		_passed += Time.deltaTime;
		float t = _passed < _time ? _passed / _time : 1f;
		float v = t < 1f ? _from + (_to - _from) * Ease(_ease, t) : _to;
		if (_set != null) _set(v);
		if (_onUpdate != null) _onUpdate(v);
		if (t >= 1f) EngineLoop.Tick -= Update;
	}
}

public static class LeanTween
{
	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
	{
		return new LTDescr(canvasGroup.alpha, to, time, v => canvasGroup.alpha = v);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform tr = gameObject.transform;
		return new LTDescr(tr.localPosition.x, to, time, v => { Vector3 p = tr.localPosition; p.x = v; tr.localPosition = p; });
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform tr = gameObject.transform;
		return new LTDescr(tr.localPosition.y, to, time, v => { Vector3 p = tr.localPosition; p.y = v; tr.localPosition = p; });
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return new LTDescr(from, to, time, null);
	}
}
