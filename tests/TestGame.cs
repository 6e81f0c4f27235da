using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh engine and a save folder of its own.
public static class TestGame
{
	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	public static Scene Build(bool online = false, string dataPath = null)
	{
		EngineLoop.Reset();
		Application.persistentDataPath = dataPath ?? NewDataPath();
		Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		return new Scene(false);
	}

	public static Scene Start(bool online = false, string dataPath = null)
	{
		Scene scene = Build(online, dataPath);
		EngineLoop.Step();
		Run(() => GameManagerConrol.LoadComplete);
		// A player who answered the notify question: no dialog appears over the menu unless a test asks for one.
		SaveGame._this.dataSaveDetail.isShowAskNotify = true;
		return scene;
	}

	// A save folder holding a new save as the test sets it.
	public static string SaveWith(Action<SaveGame.DataSaveDetail> set)
	{
		string path = NewDataPath();
		SaveGame.DataSaveDetail save = new SaveGame.DataSaveDetail();
		set(save);
		File.WriteAllText(Path.Combine(path, SaveGame.FILE_NAME), JsonUtility.ToJson(save));
		return path;
	}

	public static SaveGame.DataSaveDetail OnDisk()
	{
		return JsonUtility.FromJson<SaveGame.DataSaveDetail>(File.ReadAllText(SaveGame.GetPath()));
	}

	public static void Run(Func<bool> until, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (EngineLoop.Errors.Count > 0)
				throw EngineLoop.Errors[0];
			if (until())
				return;
			EngineLoop.Step();
		}
		throw new TimeoutException("condition not reached in " + maxFrames + " frames");
	}
}
