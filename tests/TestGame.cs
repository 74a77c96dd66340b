using System;
using System.IO;
using UnityEngine;
using Xunit;

// Starts the game as the host does (the first scene through the scene stand-in, the online database stand-in on
// 127.0.0.1) and drives it: frames, typed host commands, waiting for a condition.
public sealed class TestGame : IDisposable
{
	public readonly StatsDb.StatsDbServer db;

	TestGame()
	{
		EngineLoop.Reset();
		// the game's statics as a fresh process has them (earlier tests' dates and level-ups change them)
		Top.datesSinceRateGamePopup = 0;
		Top.levelUp = Top.defeatedKitty = Top.startedNewGamePlus = false;
		Environment.SetEnvironmentVariable("STUB_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test").FullName);
		db = StatsDb.StatsDbServer.Start();
		Environment.SetEnvironmentVariable("STUB_HOSTS", db.HostMap);
		SceneLoader.Install();
	}

	/// <summary>The game at its populated title screen.</summary>
	public static TestGame AtTitleScreen()
	{
		var game = new TestGame();
		Application.LoadLevel(0);
		game.RunUntil(() => UnityEngine.Object.FindObjectOfType<TitleScreen>()?.uiToHideGO.activeSelf == true, 300);
		return game;
	}

	/// <summary>The game at its populated main menu, reached from the title screen.</summary>
	public static TestGame AtMainMenu()
	{
		TestGame game = AtTitleScreen();
		game.Command("call TitleScreen GoToMainMenu");
		game.RunUntil(() => UnityEngine.Object.FindObjectOfType<FlowMainMenu>() != null && LoadingScreen.lastScreen == 1, 600);
		return game;
	}

	/// <summary>A host command, as typed on the host's standard input.</summary>
	public void Command(string line) { Assert.True(Program.Command(line.Split(' ', 4))); }

	public void Run(int frames) { Program.Run(frames); }

	public void RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			EngineLoop.Frame();
			// lets a reply from the local database stand-in arrive
			if (i % 10 == 0) System.Threading.Thread.Sleep(1);
		}
		Assert.True(done(), "the game did not get there in " + maxFrames + " frames");
	}

	public void Dispose() { db.Dispose(); }
}
