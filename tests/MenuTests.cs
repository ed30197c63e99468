using Xunit;

public class MenuTests
{
	[Fact]
	public void StartGoesFromTheSplashToTheLoginMenuWithAnimatedTitlesAndMenuMusic()
	{
		using var game = new Game();
		Assert.Contains("splash Splash", game.Output);
		Assert.Contains("[sound] menuMusic", game.Output);
		string screen = game.Run("show");
		Assert.Contains("panel menu_0_Login", screen);
		Assert.Contains("sprite Title_1: Title1", screen);
	}
}
