// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject). Messages (Awake, Start, Update, ...) are found by name with reflection and sent by
// GameObject activation and by EngineLoop. A destroyed Object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name ?? ""; } set { _name = value; } }

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
			if (an || bn) return an ? !Alive(b) : !Alive(a);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal Object Dup() => (Object)MemberwiseClone();

		// Destroy acts at the end of the frame, DestroyImmediate at once.
		public static void Destroy(Object obj)
		{
			if (obj && !EngineLoop._pendingDestroy.Contains(obj)) EngineLoop._pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g) g.Kill();
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c) c.Kill();
			else obj._destroyed = true;
		}

		/// <summary>
		/// Empty in this stub, so nothing is kept; Unity keeps the target's root GameObject alive
		/// across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>
		/// A null original gives a NullReferenceException in this stub, from the CloneAsset call in
		/// the two-argument overload, where Unity throws an ArgumentException.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

		// A GameObject (or a Component's GameObject) is copied with its children and components: each component is
		// a MemberwiseClone (with its own copies of arrays and lists) whose references into the original hierarchy
		// are pointed at the copies. Other objects (Material, Sprite, ScriptableObject, ...) are plain clones.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = GameObject.CloneTree(src, null, map);
			root._active = false;
			root.name = src.name + "(Clone)";
			foreach (Object o in map.Values)
				if (o is Component c && !(c is Transform)) Remap(c, map);
			if (parent != null) root.transform.SetParent(parent, false);
			root.SetActive(src._active);
			return (T)map[original];
		}

		internal virtual Object CloneAsset() { Object o = Dup(); o._destroyed = false; return o; }

		static void Remap(object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
				{
					object v = f.GetValue(target);
					if (v is Object u) f.SetValue(target, Map(u, map));
					else if (v is Array a) { a = (Array)a.Clone(); for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i); f.SetValue(target, a); }
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						l = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < l.Count; i++) l[i] = Map(l[i], map);
						f.SetValue(target, l);
					}
				}
		}

		static object Map(object v, Dictionary<Object, Object> map)
		{
			return v is Object u && map.TryGetValue(u, out Object c) ? c : v;
		}

		// Sends an engine message (Awake, Start, Update, OnApplicationPause, ...) if the script defines it, at any access level.
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

		internal object Send(string message, params object[] args)
		{
			var key = (GetType(), message);
			if (!_messages.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(All))
						if (mi.Name == message && mi.GetParameters().Length == args.Length) { m = mi; break; }
				_messages[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); return null; }
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true;
		Transform _transform;

		/// <summary>
		/// Any string is accepted in this stub; Unity throws a UnityException when the tag is not
		/// defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			_transform._go = this;
			_components.Add(_transform);
			EngineLoop._objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !_destroyed && (_transform._parent == null || _transform._parent._go.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (activeInHierarchy != was) Activate(!was);
		}

		// Called for a subtree whose activeInHierarchy just changed.
		internal void Activate(bool on)
		{
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour b) { if (on) b.Wake(); else b.Sleep(); }
			foreach (Transform child in _transform._children.ToArray())
				if (child._go._active) child._go.Activate(on);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if ((typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(RectTransform)) && !(_transform is RectTransform)) MakeRect();
			if (typeof(Transform).IsAssignableFrom(type)) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			if (c is MonoBehaviour b)
			{
				EngineLoop._behaviours.Add(b);
				if (activeInHierarchy) b.Wake();
			}
			return c;
		}

		void MakeRect()
		{
			Transform old = _transform;
			var r = new RectTransform { _go = this, _pos = old._pos, _rot = old._rot, _scale = old._scale, _parent = old._parent, _children = old._children };
			if (r._parent != null) r._parent._children[r._parent._children.IndexOf(old)] = r;
			foreach (Transform ch in r._children) ch._parent = r;
			_components[_components.IndexOf(old)] = r;
			_transform = r;
			old._destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components) if (c is T t) return t;
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in _components) if (c is T t) list.Add(t);
			foreach (Transform ch in _transform._children) ch._go.Collect(list, includeInactive);
		}

		internal void Kill()
		{
			if (_destroyed) return;
			bool was = activeInHierarchy;
			foreach (Component c in _components.ToArray()) if (!(c is Transform)) c.Kill(was);
			foreach (Transform ch in _transform._children.ToArray()) ch._go.Kill();
			_transform._parent?._children.Remove(_transform);
			_transform._destroyed = true;
			_destroyed = true;
			EngineLoop._objects.Remove(this);
		}

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = (GameObject)src.Dup();
			g._components = new List<Component>();
			map[src] = g;
			EngineLoop._objects.Add(g);
			foreach (Component c in src._components)
			{
				var k = (Component)c.Dup();
				k._go = g;
				map[c] = k;
				g._components.Add(k);
				if (k is Transform t)
				{
					g._transform = t;
					t._children = new List<Transform>();
					t._parent = parent;
					parent?._children.Add(t);
				}
				if (k is MonoBehaviour b)
				{
					b._awoken = b._started = b._onEnabled = false;
					EngineLoop._behaviours.Add(b);
				}
			}
			foreach (Transform ch in src._transform._children) CloneTree(ch._go, g._transform, map);
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject => _go;
		public Transform transform => _go.transform;
		public override string name { get { return _go?.name ?? ""; } set { _go.name = value; } }
		public bool CompareTag(string t) => _go.CompareTag(t);
		public T GetComponent<T>() => _go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);

		internal void Kill() => Kill(_go.activeInHierarchy);

		internal void Kill(bool wasActive)
		{
			if (_destroyed) return;
			if (this is MonoBehaviour b)
			{
				if (wasActive) b.Sleep();
				if (b._awoken) b.Send("OnDestroy");
				EngineLoop._behaviours.Remove(b);
			}
			_go._components.Remove(this);
			_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour b && _go != null && _go.activeInHierarchy && b._awoken) { if (value) b.Wake(); else b.Disable(); }
			}
		}
		public bool isActiveAndEnabled => _enabled && !_destroyed && _go != null && _go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnabled;

		internal void Wake()
		{
			if (_destroyed || !gameObject.activeInHierarchy) return;
			if (!_awoken) { _awoken = true; Send("Awake"); }
			if (enabled && !_onEnabled && !_destroyed && gameObject.activeInHierarchy) { _onEnabled = true; Send("OnEnable"); }
		}

		internal void Disable()
		{
			if (!_onEnabled) return;
			_onEnabled = false;
			Send("OnDisable");
		}

		internal void Sleep() { Disable(); StopAllCoroutines(); }

		// Runs the routine at once up to its first yield, like Unity; refused on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (_destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			EngineLoop._coroutines.Add(c);
			c.Run();
			return c;
		}

		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopCoroutine(IEnumerator routine) => EngineLoop._coroutines.FindAll(c => c._owner == this && c._root == routine).ForEach(c => c.Stop());
		public void StopAllCoroutines() => EngineLoop._coroutines.FindAll(c => c._owner == this).ForEach(c => c.Stop());
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			o.Send("Awake");
			o.Send("OnEnable");
			return o;
		}
	}
}
