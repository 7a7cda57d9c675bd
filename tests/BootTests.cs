/*
 * Registers three levels, Start, Splash and SurvivalIsland_Menu, loads level 0 and steps the game
 * clock to check that Start gives way to Splash between 4.9 and 5.1 seconds and Splash gives way
 * to the menu between 9.9 and 10.1, with the disabled LoadingCamera switched on only once the menu
 * has loaded.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	static void Cameras()
	{
		Make("Main Camera", typeof(Camera), typeof(FadeInOut)).tag = "MainCamera";
		Make("LoadingCamera", typeof(Camera)).GetComponent<Camera>().enabled = false;
		Make("LoadLevel", typeof(LoadingProgress), typeof(GUIText));
	}

	[Fact]
	public void BootsToTheMenu()
	{
		Camera loading = null;
		Engine.AddLevel("Start", () => Make("Loader", typeof(loadlevel)));
		Engine.AddLevel("Splash", () => {
			Cameras();
			loading = GameObject.Find("LoadingCamera").GetComponent<Camera>();
			Make("Splash", typeof(SplashFlash));
		});
		Engine.AddLevel("SurvivalIsland_Menu", () => Make("Menu"));
		Application.LoadLevel(0);
		Run(4.9f);
		Assert.Equal("Start", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Run(4.8f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.False(loading.enabled);
		Run(0.2f);
		Assert.Equal("SurvivalIsland_Menu", Application.loadedLevelName);
		Assert.True(loading.enabled);
	}
}
