// Stand-in for the Unity engine: the player loop, driven by the host through EngineLoop (Step/Run/Reset/Tick/
// Later/Pause), plus coroutines and yield instructions, Time, Input (host-set state), KeyCode and Screen.
// Frame order: Time, Input, Start, FixedUpdate (skipped while timeScale is 0), Update, coroutines, Tick, Later
// actions due, LateUpdate, then the objects given to Destroy. An exception thrown by a script is logged to stderr,
// kept in EngineLoop.Errors, and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<Object> _pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<int, Action>> _later = new List<KeyValuePair<int, Action>>();

		public static readonly List<Exception> Errors = new List<Exception>();
		public static event Action Tick;

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		static void Call(Action a)
		{
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.Advance(deltaTime);
			Input.NextFrame();
			MonoBehaviour[] list = _behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b._started && b.isActiveAndEnabled)
				{
					b._started = true;
					if (b.Send("Start") is IEnumerator routine) b.StartCoroutine(routine);
				}
			if (Time.timeScale != 0) Send(list, "FixedUpdate");
			Send(list, "Update");
			foreach (Coroutine c in _coroutines.ToArray()) c.Resume();
			if (Tick != null) foreach (Action a in Tick.GetInvocationList()) Call(a);
			List<KeyValuePair<int, Action>> due = _later.FindAll(l => l.Key <= Time.frameCount);
			_later.RemoveAll(l => l.Key <= Time.frameCount);
			foreach (var l in due) Call(l.Value);
			Send(list, "LateUpdate");
			while (_pendingDestroy.Count > 0)
			{
				Object o = _pendingDestroy[0];
				_pendingDestroy.RemoveAt(0);
				Object.DestroyImmediate(o);
			}
		}

		static void Send(MonoBehaviour[] list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (b._started && b.isActiveAndEnabled) b.Send(message);
		}

		public static void Run(int frames, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) Step(deltaTime);
		}

		public static void Later(int frames, Action action)
		{
			_later.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
		}

		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

		// Sends an application message to every script on an active object.
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
				if (!b._destroyed && b.gameObject.activeInHierarchy) b.Send(message, args);
		}

		// Forgets the scene: every object left compares equal to null afterwards; no messages are sent.
		public static void Reset()
		{
			foreach (GameObject g in _objects)
			{
				g._destroyed = true;
				foreach (Component c in g._components) c._destroyed = true;
			}
			_objects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_pendingDestroy.Clear();
			_later.Clear();
			Errors.Clear();
			Tick = null;
			Time.Reset();
			Input.Reset();
			Screen.width = 720;
			Screen.height = 1280;
			Application.Reset();
			RenderSettings.Reset();
			Random.Reset();
			Social.Active = new SocialPlatforms.Local();
			Debug.unityLogger.logEnabled = true;
			AndroidJavaObject.InstalledPackages = AndroidJavaObject.EnvPackages();
		}
	}

	public class YieldInstruction { }

	// Scaled game time: with timeScale 0 it does not run out.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) => _seconds = seconds;
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _root;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		float _until;
		int _frame;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_root = routine;
			_stack.Push(routine);
		}

		internal void Stop()
		{
			_done = true;
			EngineLoop._coroutines.Remove(this);
		}

		// Resumes once per frame (not in the frame it yielded in) when what it waits for is over.
		internal void Resume()
		{
			if (_done || _frame == Time.frameCount) return;
			if (_wait is WaitForSeconds && Time.time < _until) return;
			if (_wait is Coroutine c && !c._done) return;
			if (_wait is CustomYieldInstruction y && y.keepWaiting) return;
			Run();
		}

		// Runs up to the next yield; a yielded IEnumerator runs nested to its end first.
		internal void Run()
		{
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineLoop.Report(e); Stop(); return; }
				if (_done) return;
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0) Stop();
					continue;
				}
				_wait = top.Current;
				if (_wait is IEnumerator nested) { _stack.Push(nested); continue; }
				_frame = Time.frameCount;
				if (_wait is WaitForSeconds w) _until = Time.time + w._seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		// Simulated: the sum of the unscaled frame times the host stepped.

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	// Host-set input: a key set down, or a mouse button change, shows in the next frame.
	public static class Input
	{
		static HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>();
		static readonly bool[] _target = new bool[3], _held = new bool[3], _down = new bool[3], _up = new bool[3];

		public static Vector3 mousePosition { get; set; }
		public static void SetKeyDown(KeyCode key) => _pendingKeys.Add(key);
		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
		public static void SetMouseButton(int button, bool pressed) => _target[button] = pressed;
		public static bool GetMouseButtonDown(int button) => _down[button];
		public static bool GetMouseButtonUp(int button) => _up[button];
		public static bool GetMouseButton(int button) => _held[button];

		internal static void NextFrame()
		{
			_keysDown = _pendingKeys;
			_pendingKeys = new HashSet<KeyCode>();
			for (int i = 0; i < 3; i++)
			{
				_down[i] = _target[i] && !_held[i];
				_up[i] = !_target[i] && _held[i];
				_held[i] = _target[i];
			}
		}

		internal static void Reset()
		{
			_pendingKeys.Clear();
			_keysDown.Clear();
			Array.Clear(_target);
			Array.Clear(_held);
			Array.Clear(_down);
			Array.Clear(_up);
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}
}
