/*
 * Shows an Android alert dialog with a title, a message and one OK button, and calls onOk when
 * that button is pressed. It reaches the Android API through Unity's Java bridge, so it works only
 * on Android.
 */
using UnityEngine;
using System;

namespace Pine.AdsProxy
{
	public class NativeAndroidDialogController
	{
		/// <summary>
		/// Implements the Java click listener interface so that the button press reaches C#.
		/// </summary>
		class OnClickListener : AndroidJavaProxy
		{
			Action _onOk;

			public OnClickListener(Action onOk) : base("android.content.DialogInterface$OnClickListener")
			{
				_onOk = onOk;
			}

			public void onClick(AndroidJavaObject dialog, int which)
			{
				_onOk();
			}
		}

		public static void ShowNativeAndroidMessageDialog(string title, string message, Action onOk)
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
			// Each builder setter returns the builder, hence the object return type.
			builder.Call<AndroidJavaObject>("setTitle", title);
			builder.Call<AndroidJavaObject>("setMessage", message);
			builder.Call<AndroidJavaObject>("setPositiveButton", "OK", new OnClickListener(onOk));
			builder.Call<AndroidJavaObject>("show");
		}
	}
}
