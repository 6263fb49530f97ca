// The host's part of a Unity start: what the engine does when it loads the first scene. It builds
// the start scene's objects with the game's own classes, wires their fields as the scene file
// would, and runs the frame loop until the splash has finished and the main menu is shown.
using System;
using System.Reflection;
using UnityEngine;

public static class StartScene
{
	/// <summary>Builds the start scene; returns the MenuHandler.</summary>
	public static MenuHandler Build()
	{
		EngineHost.SetScreen(960, 640);
		EngineHost.SetPlatform(RuntimePlatform.Android);

		// Objects are built inactive and activated together, so every Awake sees its fields set.
		GameObject menu = new GameObject("MenuHandler");
		menu.SetActive(false);
		GameObject cameraObject = new GameObject("MainMenuCamera", typeof(Camera), typeof(AudioListener));
		cameraObject.transform.parent = menu.transform;
		MenuHandler menuHandler = menu.AddComponent<MenuHandler>();
		menuHandler.mainSceneId = 0;
		menuHandler.tournamentMenuSceneId = 1;
		menuHandler.raceMenuSceneId = 2;
		menuHandler.characterSheetSceneId = 3;
		menuHandler.attributesScreenSceneId = 4;
		menuHandler.customizeMenuSceneId = 5;
		menuHandler.coinStoreMenuSceneId = 6;
		menuHandler.optionsSceneId = 7;
		menuHandler.creditsScreenSceneId = 8;
		menuHandler.protoLevelSceneId = 9;
		menuHandler.tutorialSceneId = 10;
		Serialized(menuHandler, "mainMenuCamera", cameraObject.GetComponent<Camera>());
		GameObject loadObject = new GameObject("LoadScreenCamera", typeof(Camera), typeof(AudioListener));
		loadObject.transform.parent = menu.transform;
		LoadScreenBehaviour loadScreen = loadObject.AddComponent<LoadScreenBehaviour>();
		loadScreen.myCamera = loadObject.GetComponent<Camera>();
		loadScreen.myCamera.enabled = loadObject.GetComponent<AudioListener>().enabled = false;
		Serialized(menuHandler, "loadScreens", new[] { loadScreen });

		GameObject player = new GameObject("MenuPlayer");
		player.SetActive(false);
		player.AddComponent<MenuPlayer>();

		GameObject plugins = new GameObject("PluginManager");
		plugins.SetActive(false);
		PluginManager pluginManager = plugins.AddComponent<PluginManager>();
		pluginManager.flurry = plugins.AddComponent<FlurryLogger>();
		pluginManager.flurry.AndroidApiKey = "example-flurry-key";
		pluginManager.adBanner = plugins.AddComponent<AdwareBanner>();
		pluginManager.adBanner.androidPublisherID = "example-publisher";
		pluginManager.adBanner.orthoCamera = cameraObject.GetComponent<Camera>();
		pluginManager.gameCircle = plugins.AddComponent<AmazonGameCircleManagerEX>();
		var androidFree = new PluginManager.PluginActivation();
		// The edition sells coins, so it shows no interstitials: one over the store's purchase screen would block it.
		androidFree.flurry = androidFree.adMobBanner = androidFree.inAppPurchasing = androidFree.tapJoy = true;
		pluginManager.androidFreePluginActivation = androidFree;
		pluginManager.androidPremiumPluginActivation = new PluginManager.PluginActivation { flurry = true, inAppPurchasing = true };
		pluginManager.iOSFreePluginActivation = new PluginManager.PluginActivation();
		pluginManager.iOSPremiumPluginActivation = new PluginManager.PluginActivation();

		InterstitialManager interstitials = plugins.AddComponent<InterstitialManager>();
		interstitials.defaultAdMobInterstitialUnitID = "example-interstitial";
		plugins.AddComponent<TapJoyManager>();
		TapJoyActionIDs actions = plugins.AddComponent<TapJoyActionIDs>();
		actions.tour1Lvl1Completed = "tour1-lvl1";
		actions.tour1Lvl4Completed = "tour1-lvl4";
		actions.tour2Lvl8Completed = "tour2-lvl8";
		plugins.AddComponent<InAppBillingManager>();
		plugins.AddComponent<StoreKitHandler>();
		plugins.AddComponent<ChartboostPersistent>();
		plugins.AddComponent<AudioClipRepository>();

		GameObject splashObject = new GameObject("SplashScreen");
		splashObject.SetActive(false);
		SplashScreen splash = splashObject.AddComponent<SplashScreen>();
		splash.enable = true;
		splash.splashLogo = new Texture2D(256, 128) { name = "splash" };
		splash.finishedEventTarget = plugins;
		splash.finishedEventName = "InitializePlugins";

		foreach (GameObject go in new[] { plugins, player, menu, splashObject }) go.SetActive(true);
		return menuHandler;
	}

	private static void Serialized(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>Runs frames until the splash has finished; false if it never did within the time given.</summary>
	public static bool RunUntilSplashFinished(float maxSeconds)
	{
		for (float t = 0; t < maxSeconds; t += 0.05f) {
			EngineHost.Step(0.05f);
			if (UnityEngine.Object.FindObjectOfType<SplashScreen>() == null) {
				EngineHost.Run(1f, 0.05f);
				return true;
			}
		}
		return false;
	}

	public static int Main()
	{
		MenuHandler menuHandler = Build();
		bool finished = RunUntilSplashFinished(30);
		bool mainShown = TouchHandler.CurrentCamera != null && TouchHandler.CurrentCamera.name == "MainMenuCamera" && menuHandler.LoadedScene == menuHandler.mainSceneId;
		Console.WriteLine("Edition: " + GameConfiguration.version);
		Console.WriteLine("Splash finished: " + finished);
		Console.WriteLine("Main menu shown: " + mainShown);
		return finished && mainShown ? 0 : 1;
	}
}
