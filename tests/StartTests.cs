/*
 * Starts the game from its start scene and checks that, after the splash, the free Android edition
 * runs with its plugin set, an open analytics session and TapJoy enabled, with the main menu
 * showing; then it checks that the menu handler loads the credits scene.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheStartReachesTheMainMenuWithThePluginsOfTheShippedEdition()
		{
			MenuHandler menuHandler = StartScene.Build();
			int events = FlurryAgent.Instance.Events.Count;

			Assert.True(StartScene.RunUntilSplashFinished(30));

			Assert.Equal(GameConfiguration.GameVersion.AndroidFree, GameConfiguration.version);
			Assert.Same(PluginManager.Instance.androidFreePluginActivation, PluginManager.activePlugins);
			Assert.True(FlurryAgent.Instance.SessionOpen);
			Assert.True(TapJoyManager.Instance.IsEnabled);
			Assert.Equal("MainMenuCamera", TouchHandler.CurrentCamera.name);
			Assert.Equal(menuHandler.mainSceneId, menuHandler.LoadedScene);

			// Supplies what the credits level builds, so the load has a scene with a CreditsMenu
			// and camera to report.
			EngineHost.RegisterLevel(menuHandler.creditsScreenSceneId, () => {
				GameObject credits = new GameObject("CreditsScene");
				credits.AddComponent<CreditsMenu>().creditsMenuCamera = credits.AddComponent<Camera>();
			});
			menuHandler.LoadScene(menuHandler.creditsScreenSceneId);
			Frames(3);
			Assert.Equal(menuHandler.creditsScreenSceneId, menuHandler.LoadedScene);
		}
	}
}
