using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start as the host runs it: the first scene, the title screen, then the way forward to the main menu.
public class HostStartTests
{
	[Fact]
	public void StartReachesTitleScreenThenMainMenuThroughTheLoadingScreen()
	{
		EngineLoop.Reset();
		Environment.SetEnvironmentVariable("STUB_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "host-start-" + Guid.NewGuid()));
		using var db = StatsDb.StatsDbServer.Start();
		Environment.SetEnvironmentVariable("STUB_HOSTS", db.HostMap);
		SceneLoader.Install();

		Application.LoadLevel(0);
		Program.Run(300);
		TitleScreen title = UnityEngine.Object.FindObjectOfType<TitleScreen>();
		Assert.NotNull(title);
		Assert.True(title.uiToHideGO.activeSelf);
		Assert.True(Top.hasInternet);

		Assert.True(Program.Command(new[] { "call", "TitleScreen", "GoToMainMenu" }));
		Program.Run(400);
		FlowMainMenu menu = UnityEngine.Object.FindObjectOfType<FlowMainMenu>();
		Assert.NotNull(menu);
		Assert.Equal(1, Top.Instance.topStage);
		Assert.Null(UnityEngine.Object.FindObjectOfType<TitleScreen>());
		Assert.Equal("GameA", Player.saveName);
		Assert.Empty(EngineLoop.exceptions);
	}
}
