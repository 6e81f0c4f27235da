// Stands in for Firebase Cloud Storage (Firebase.Storage): each object is a file under firebase/storage/.
using System.Threading.Tasks;

namespace Firebase.Storage
{
	public class FirebaseStorage
	{
		public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();
		public StorageReference RootReference => new StorageReference("");
	}

	public class StorageReference
	{
		readonly string _path;
		internal StorageReference(string path) { _path = path; }

		public StorageReference Child(string path) { return new StorageReference(_path + "/" + path); }

		string File() { return LocalBackend.PathOf("storage" + _path); }

		public Task<byte[]> GetBytesAsync(long maxDownloadSizeBytes)
		{
			// maxDownloadSizeBytes is ignored here, while Firebase Storage fails a download larger
			// than that limit.
			return LocalBackend.Answer(() => System.IO.File.ReadAllBytes(File()));
		}

		public Task PutBytesAsync(byte[] bytes)
		{
			return LocalBackend.Answer(() => { System.IO.File.WriteAllBytes(File(), bytes); return true; });
		}
	}
}
