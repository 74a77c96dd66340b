using UnityEngine;
using Xunit;

// The start as the host runs it: the first scene, the title screen, then the way forward to the main menu.
public class HostStartTests
{
	[Fact]
	public void StartReachesTitleScreenThenMainMenuThroughTheLoadingScreen()
	{
		using TestGame game = TestGame.AtTitleScreen();
		Assert.True(Top.hasInternet);
		Assert.Equal(0, Top.Instance.topStage);

		game.Command("call TitleScreen GoToMainMenu");
		game.Run(400);
		Assert.NotNull(Object.FindObjectOfType<FlowMainMenu>());
		Assert.Equal(1, Top.Instance.topStage);
		Assert.Null(Object.FindObjectOfType<TitleScreen>());
		Assert.Equal("GameA", Player.saveName);
		Assert.Empty(EngineLoop.exceptions);
	}
}
