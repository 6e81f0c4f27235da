// Stand-in for the Unity engine: Application, Debug, Resources, TextAsset, SystemInfo, RemoteSettings, JsonUtility
// and the inspector attributes. Host settings are plain settable statics; EngineLoop.Reset restores the defaults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string _persistentDataPath;
		public static string identifier { get; set; } = "com.example.game";
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// URLs the game asked to open, and whether it asked to quit (the scripts get OnApplicationQuit; the host decides the rest).
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;

		// UNITY_PERSISTENT_DATA_PATH, else PersistentData beside the program; created when missing.
		public static string persistentDataPath
		{
			get
			{
				string p = _persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(p);
				return p;
			}
			set { _persistentDataPath = value; }
		}

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			QuitRequested = true;
			Debug.Log("Application.Quit");
			EngineLoop.Broadcast("OnApplicationQuit");
		}

		internal static void Reset()
		{
			identifier = "com.example.game";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			_persistentDataPath = null;
			OpenedUrls.Clear();
			QuitRequested = false;
		}
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public class Debug
	{
		class Logger : ILogger { public bool logEnabled { get; set; } = true; }

		public static ILogger unityLogger { get; } = new Logger();

		static void Write(TextWriter w, string prefix, object message)
		{
			if (unityLogger.logEnabled) w.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) => Write(Console.Out, "", message);
		public static void LogError(object message) => Write(Console.Error, "Error: ", message);
		public static void Break() => Log("Debug.Break (no editor to pause)");
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset(string text) => _bytes = Encoding.UTF8.GetBytes(text ?? "");
		internal TextAsset(byte[] bytes) => _bytes = bytes;
		public string text => Encoding.UTF8.GetString(_bytes);
		public byte[] bytes => _bytes;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}

	// The game's shipped data under Assets/GamePlay/Resources beside the program; null when missing.
	public static class Resources
	{
		// Only text assets (.json, .txt, .bytes) are shipped.
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Assets/GamePlay/Resources", path);
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) } as T;
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public static class SystemInfo
	{
		// Stable per machine and user.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h, 0, 16).ToLowerInvariant();
			}
		}
	}

	// Reads keys from a JSON file on this machine: UNITY_REMOTE_SETTINGS, else persistentDataPath/remote_settings.json.
	// An absent file or key gives the default.
	public static class RemoteSettings
	{
		static JToken Get(string key)
		{
			string path = Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Application.persistentDataPath, "remote_settings.json");
			return File.Exists(path) ? JObject.Parse(File.ReadAllText(path))[key] : null;
		}

		static T Read<T>(string key, T defaultValue) { JToken t = Get(key); return t == null ? defaultValue : t.ToObject<T>(); }
		public static string GetString(string key, string defaultValue = "") => Read(key, defaultValue);
		public static bool GetBool(string key, bool defaultValue = false) => Read(key, defaultValue);
	}

	// Newtonsoft.Json limited to what Unity's serializer sees: public fields and [SerializeField] fields (no
	// properties, no static, const or readonly fields); lists and arrays in the JSON replace those in the object.
	public static class JsonUtility
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				var members = new List<MemberInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Object.All))
						if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !members.Exists(m => m.Name == f.Name))
							members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore
		};

		// Like Unity, no new MonoBehaviour or ScriptableObject from JSON (FromJsonOverwrite fills an existing one).
		public static T FromJson<T>(string json)
		{
			if (typeof(Object).IsAssignableFrom(typeof(T))) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
			return JsonConvert.DeserializeObject<T>(json, _settings);
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, _settings);
		public static string ToJson(object obj, bool prettyPrint = false) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, _settings);
	}

	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height = 8) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
}
