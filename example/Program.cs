using System;
using UnityEngine;

// The start: does the engine's part for the game's scripts. It builds the scene, runs the frame loop
// until the loading completes and prints the main menu's state.
// Settings: GAME_ONLINE=1 starts online (default offline); UNITY_PERSISTENT_DATA_PATH is where the save lives.
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "ad-server")
		{
			Console.WriteLine("Ad server: " + new AdServer().Url);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
		// The game runs from its own folder, where its Resources lie (AutoPlayAction writes its recording there).
		System.IO.Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Application.internetReachability = Environment.GetEnvironmentVariable("GAME_ONLINE") == "1"
			? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		new Scene();
		for (int frame = 0; frame < 3600 && !GameManagerConrol.LoadComplete; frame++)
		{
			EngineLoop.Step();
		}
		Console.WriteLine("LoadComplete: " + GameManagerConrol.LoadComplete + ", loading " + LoadingControl.Instance._percent + "%");
		Console.WriteLine("Main menu: " + HudController.Instance._mainMenu.activeSelf + ", coins " + MainTopHud.Instance._strCoin.text
			+ ", stars " + MainTopHud.Instance._strStar.text + ", world " + SaveGame._this.GetCurrentWorldPlay());
		Console.WriteLine("Save: " + SaveGame.GetPath());
		return GameManagerConrol.LoadComplete ? 0 : 1;
	}
}
