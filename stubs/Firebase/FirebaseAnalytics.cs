// Stands in for Firebase Analytics (Firebase.Analytics): LogEvent records each event in FirebaseAnalytics.Events
// (read by tests and the host) and writes it to the log; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static readonly List<(string name, string parameter, object value)> Events = new List<(string name, string parameter, object value)>();

		static void Record(string name, string parameter, object value)
		{
			Events.Add((name, parameter, value));
			Debug.Log("[Analytics] " + name + (parameter == null ? "" : " " + parameter + "=" + value));
		}

		public static void LogEvent(string name) { Record(name, null, null); }
		public static void LogEvent(string name, string parameterName, int parameterValue) { Record(name, parameterName, parameterValue); }
		public static void LogEvent(string name, string parameterName, double parameterValue) { Record(name, parameterName, parameterValue); }
		public static void LogEvent(string name, string parameterName, string parameterValue) { Record(name, parameterName, parameterValue); }
	}
}
