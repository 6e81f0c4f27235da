using UnityEngine;
using System;

namespace Pine.AdsProxy
{
	public class NativeAndroidDialogController
	{
		public static void ShowNativeAndroidMessageDialog(string title, string message, Action onOk)
		{
			Debug.Log(title + ": " + message);
			EngineLoop.Later(1, onOk);
		}
	}
}
