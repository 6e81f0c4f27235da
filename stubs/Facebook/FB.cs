// Stands in for the Facebook SDK (Facebook.Unity), a plain sign-in: the player's Graph data (id, name, picture,
// friends) is persistentDataPath/facebook.json, made by the first login when missing. Answers come a frame later.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public string TokenString, UserId;
	}

	public static class FB
	{
		class Result : ILoginResult, IGraphResult
		{
			public string Error { get; set; }
			public string RawResult { get; set; }
		}

		public static bool IsInitialized { get; private set; }

		static JObject Profile()
		{
			string path = Path.Combine(Application.persistentDataPath, "facebook.json");
			if (!File.Exists(path))
				File.WriteAllText(path, "{\"id\":\"" + new System.Random().Next(100000, int.MaxValue) + "\",\"name\":\"Player\",\"friends\":{\"data\":[]}}");
			return JObject.Parse(File.ReadAllText(path));
		}

		public static void Init(InitDelegate onInitComplete)
		{
			EngineLoop.Later(1, () => { IsInitialized = true; onInitComplete(); });
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// Login always succeeds with no dialog and ignores the permissions, unlike the
			// Facebook SDK, which asks the player, who can cancel.
			EngineLoop.Later(1, () =>
			{
				AccessToken.CurrentAccessToken = new AccessToken { TokenString = Guid.NewGuid().ToString("N"), UserId = (string)Profile()["id"] };
				callback(new Result());
			});
		}

		// "/me" answers the player's data, "/me/friends" its friends.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			EngineLoop.Later(1, () =>
			{
				// Text after '?', such as a fields list, is dropped here, while the Graph API
				// returns only the asked fields.
				JToken data = Profile().SelectToken(query.Split('?')[0].Replace("/me", "").Trim('/').Replace('/', '.'));
				callback(new Result { RawResult = data?.ToString(), Error = data == null ? "no answer for " + query : null });
			});
		}
	}
}
