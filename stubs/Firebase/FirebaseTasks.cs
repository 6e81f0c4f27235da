// Stands in for Firebase.Extensions (continuations run on the frame loop); LocalBackend answers the Auth, Database
// and Storage stand-ins' requests a frame later through a Task, keeping their data in persistentDataPath/firebase/.
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
	static class LocalBackend
	{
		public static string PathOf(string name)
		{
			string path = Path.Combine(Application.persistentDataPath, "firebase", name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			return path;
		}

		public static Task<T> Answer<T>(Func<T> work)
		{
			TaskCompletionSource<T> answer = new TaskCompletionSource<T>();
			EngineLoop.Later(1, () =>
			{
				try { answer.SetResult(work()); }
				catch (Exception e) { answer.SetException(e); }
			});
			return answer.Task;
		}
	}
}

namespace Firebase.Extensions
{
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
		{
			return task.ContinueWith(t => EngineLoop.Later(1, () => continuation(t)), TaskContinuationOptions.ExecuteSynchronously);
		}

		public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
		{
			return ((Task)task).ContinueWithOnMainThread(t => continuation((Task<T>)t));
		}
	}
}
