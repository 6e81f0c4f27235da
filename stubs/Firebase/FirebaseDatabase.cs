// Stands in for the Firebase Realtime Database (Firebase.Database): one JSON tree kept in firebase/database.json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
		public DatabaseReference RootReference => new DatabaseReference(new string[0]);
	}

	public class DataSnapshot
	{
		readonly JToken _value;
		internal DataSnapshot(JToken value) { _value = value; }
		public bool Exists => _value != null;
		public IEnumerable<DataSnapshot> Children => _value?.Children<JProperty>().Select(p => new DataSnapshot(p.Value)) ?? new DataSnapshot[0];
		public string GetRawJsonValue() { return _value?.ToString(); }
	}

	public class DatabaseReference
	{
		readonly string[] _path;
		internal DatabaseReference(string[] path) { _path = path; }

		public DatabaseReference Child(string path) { return new DatabaseReference(_path.Append(path).ToArray()); }

		static JObject Load()
		{
			string path = LocalBackend.PathOf("database.json");
			return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
		}

		public Task<DataSnapshot> GetValueAsync()
		{
			return LocalBackend.Answer(() => new DataSnapshot(_path.Aggregate((JToken)Load(), (node, key) => node?[key])));
		}

		public Task SetRawJsonValueAsync(string json)
		{
			return LocalBackend.Answer(() =>
			{
				JObject root = Load(), node = root;
				foreach (string key in _path.Take(_path.Length - 1))
					node = node[key] as JObject ?? (JObject)(node[key] = new JObject());
				// Writing "null" stores a JSON null that later reads as existing, while in
				// Firebase setting null deletes the node.
				node[_path.Last()] = JToken.Parse(json);
				File.WriteAllText(LocalBackend.PathOf("database.json"), root.ToString());
				return root;
			});
		}
	}
}
