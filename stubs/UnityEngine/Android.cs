// Stand-in for the Unity engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass) on a modelled device.
// A Java class answers only where a handler in Classes models it; an unmodelled class or member throws
// AndroidJavaException, as the real bridge does. Modelled here: UnityPlayer.currentActivity, the activity's
// getPackageManager and getPackageName, and getLaunchIntentForPackage, which gives an intent for an installed
// package and null otherwise (a null Java return is a null object on the real bridge). Other stand-ins may add
// classes to Classes. Installed packages: InstalledPackages, set by the host, from ANDROID_INSTALLED_PACKAGES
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
		};

		static object Missing(AndroidJavaObject self, string member)
		{
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no member " + member + " in " + self.ClassName);
		}

		public string ClassName { get; }
		public object[] ConstructorArgs { get; }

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

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
