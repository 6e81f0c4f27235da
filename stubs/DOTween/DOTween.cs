// Stands in for DOTween (DG.Tweening): the UI shortcuts DOFade/DOAnchorPos and OnComplete, moving linearly
// from the current value over the duration, stepped each frame by the engine stand-in's EngineLoop.Tick.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// DOTween's global option (its settings asset in a project): tweens made after it is set run on unscaled time.
	public static class DOTween
	{
		public static bool defaultTimeScaleIndependent;
	}

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		readonly Action<float> _apply;
		readonly float _duration;
		readonly bool _independent = DOTween.defaultTimeScaleIndependent;
		float _elapsed;

		internal Tween(float duration, Action<float> apply)
		{
			_duration = duration;
			_apply = apply;
			EngineLoop.Tick += Update;
		}

		// Scaled time, as DOTween's default update, holds the tween while the time scale is 0.
		void Update()
		{
			_elapsed += _independent ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = _elapsed < _duration ? _elapsed / _duration : 1f;
			_apply(t);
			if (t < 1f) return;
			EngineLoop.Tick -= Update;
			if (onComplete != null) onComplete();
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener(float duration, Action<float> apply) : base(duration, apply) { }
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class DOTweenModuleUI
	{
		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float from = target.alpha;
			return new TweenerCore<float, float, FloatOptions>(duration, t => target.alpha = t < 1f ? from + (endValue - from) * t : endValue);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 from = target.anchoredPosition;
			return new TweenerCore<Vector2, Vector2, VectorOptions>(duration, t =>
			{
				Vector2 v = t < 1f ? from + (endValue - from) * t : endValue;
				if (snapping) v = new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
				target.anchoredPosition = v;
			});
		}
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		internal TweenerCore(float duration, Action<float> apply) : base(duration, apply) { }
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
	public struct VectorOptions { }
}
