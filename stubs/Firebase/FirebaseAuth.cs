// Stands in for Firebase Authentication (Firebase.Auth): signs in with the Facebook stand-in's current access token
// and gives each Facebook player one user id, kept in firebase/auth.json.
using System;
using System.IO;
using System.Threading.Tasks;
using Facebook.Unity;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
	public class Credential
	{
		internal string _token;
	}

	public static class FacebookAuthProvider
	{
		public static Credential GetCredential(string accessToken) { return new Credential { _token = accessToken }; }
	}

	public class FirebaseUser
	{
		public string UserId { get; internal set; }
	}

	public class FirebaseAuth
	{
		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
		{
			return LocalBackend.Answer(() =>
			{
				AccessToken facebook = AccessToken.CurrentAccessToken;
				if (facebook == null || facebook.TokenString != credential._token)
					throw new InvalidOperationException("The Facebook access token is not valid");
				string path = LocalBackend.PathOf("auth.json"), key = "facebook:" + facebook.UserId;
				JObject users = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
				if (users[key] == null)
				{
					users[key] = Guid.NewGuid().ToString("N");
					File.WriteAllText(path, users.ToString());
				}
				return new FirebaseUser { UserId = (string)users[key] };
			});
		}
	}
}
