// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass) on a modelled device.
// A Java class answers only where a handler in Classes models it; an unmodelled class or member throws
// AndroidJavaException, as the real bridge does. Modelled here: UnityPlayer.currentActivity, the activity's
// getPackageManager and getPackageName, and getLaunchIntentForPackage, which gives an intent for an installed
// package and null otherwise (a null Java return is a null object on the real bridge), and android.app.AlertDialog$Builder,
// whose show logs the title and message and presses the positive button on a later frame through its
// AndroidJavaProxy listener (onClick). Other stand-ins may add classes to Classes. Installed packages: InstalledPackages, set by the host, from ANDROID_INSTALLED_PACKAGES
// (comma-separated) by default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public delegate object Handler(AndroidJavaObject self, string member, object[] args);

		public static List<string> InstalledPackages = EnvPackages();

		internal static List<string> EnvPackages()
		{
			string env = Environment.GetEnvironmentVariable("ANDROID_INSTALLED_PACKAGES") ?? "";
			return new List<string>(env.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
		}

		public static readonly Dictionary<string, Handler> Classes = new Dictionary<string, Handler>
		{
			{ "com.unity3d.player.UnityPlayer", (self, member, args) =>
				member == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : Missing(self, member) },
			{ "android.app.Activity", (self, member, args) =>
				member == "getPackageManager" ? new AndroidJavaObject("android.content.pm.PackageManager")
				: member == "getPackageName" ? Application.identifier : Missing(self, member) },
			{ "android.content.pm.PackageManager", (self, member, args) =>
				member != "getLaunchIntentForPackage" ? Missing(self, member)
				: InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent", args[0]) : null },
			{ "android.app.AlertDialog$Builder", AlertDialogBuilder },
		};

		static object AlertDialogBuilder(AndroidJavaObject self, string member, object[] args)
		{
			if (member == "setTitle" || member == "setMessage") self.Fields[member] = args[0];
			else if (member == "setPositiveButton") self.Fields[member] = args[1];
			else if (member != "show") return Missing(self, member);
			else
			{
				Debug.Log("[Android dialog] " + self.Fields.GetValueOrDefault("setTitle") + ": " + self.Fields.GetValueOrDefault("setMessage"));
				AndroidJavaProxy ok = self.Fields.GetValueOrDefault("setPositiveButton") as AndroidJavaProxy;
				if (ok != null) EngineLoop.Later(1, () => ok.Invoke("onClick", new object[] { self, -1 }));
			}
			return self;
		}

		static object Missing(AndroidJavaObject self, string member)
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no member " + member + " in " + self.ClassName);
		}

		public string ClassName { get; }
		public object[] ConstructorArgs { get; }
		// State a modelled Java object keeps between calls.
		public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			ConstructorArgs = args;
		}

		protected virtual object Invoke(string member, object[] args)
		{
			if (!Classes.TryGetValue(ClassName, out Handler h)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + ClassName);
			return h(this, member, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Invoke(fieldName, new object[0]);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Invoke(methodName, args);
		public void Call(string methodName, params object[] args) => Invoke(methodName, args);
		public void Dispose() { }
	}

	// A C# object implementing a Java interface: a Java call of a member runs the C# method of that name.
	public class AndroidJavaProxy
	{
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			return GetType().GetMethod(methodName).Invoke(this, args) as AndroidJavaObject;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
