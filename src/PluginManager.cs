/*
 * In Awake, picks one of four serialized plugin flag sets by GameConfiguration.version and stores
 * it in static activePlugins. It starts GameCircle at once if either Amazon flag is set.
 * InitializePlugins later uses the same flags to start interstitials, Tapjoy, banner ads, Flurry
 * and in-app billing.
 */
using UnityEngine;
using System.Collections;

public class PluginManager : MonoBehaviour {

	[System.Serializable]
	public class PluginActivation{
		public bool flurry;
		public bool adMobBanner;
		public bool inAppPurchasing;
		public bool interstitials;
		public bool moreGames;
		public bool amazonAchievements;
		public bool amazonWhisperSync;
		public bool displayFreeCoinsButton;
		public bool exitButton; 
		public bool tapJoy; 
		public bool iAdBanner;
		public bool jailBreakDetect; 
		public bool playHaven; 
	}

	#region vars

	/// <summary>
	/// Static so other components, such as AmazonGameCircleManagerEX.Initialize, can read the
	/// chosen flags without a reference to this object.
	/// </summary>
	public static PluginActivation activePlugins;

	public PluginActivation androidFreePluginActivation;
	public PluginActivation androidPremiumPluginActivation;
	public PluginActivation iOSFreePluginActivation;
	public PluginActivation iOSPremiumPluginActivation;

	public FlurryLogger flurry;
	public AdwareBanner adBanner;
	public AmazonGameCircleManagerEX gameCircle;

	private static PluginManager instance;
	#endregion

	#region properties
	public static PluginManager Instance{
		get{ return instance;}
	}

	#endregion

	#region events
	void Awake(){
		if (instance == null){
			instance = this;
		}
		// Assigned before gameCircle.Initialize, because that method reads activePlugins to decide
		// which GameCircle features to start.
		activePlugins = GetCurrentPluginActivation();
		if (activePlugins.amazonAchievements || activePlugins.amazonWhisperSync)
			gameCircle.Initialize();
	}
	#endregion

	#region public methods

	public void InitializePlugins(){
		Debug.Log("Initing plugins");

		// Returns before touching any plugin on an unsupported version, or when Awake has not yet
		// run and activePlugins is still null.
		if (GameConfiguration.version == GameConfiguration.GameVersion.Unsupported || activePlugins == null)
		{
			return;
		}

		#region interstitials
		if (activePlugins.interstitials)
		{
			InterstitialManager.Instance.Init();
			InterstitialManager.Instance.TryShowInterstitial (InterstitialManager.InterstitialName.game_launch);
		}
		#endregion
		#region tapjoy
		if (activePlugins.tapJoy){
			TapJoyManager.Instance.IsEnabled = true;
			TapJoyManager.Instance.Initialize();
		}
		#endregion
		#region advertising
		// When the banner flag is off, the banner is switched off through enableBanner rather than
		// merely left uninitialised; Flurry gets the same treatment through IsEnabled.
		if (activePlugins.adMobBanner)
		{
			adBanner.Init();
		}
		else
			adBanner.enableBanner = false;
		#endregion
		#region analytics
		if (activePlugins.flurry)
		{
			flurry.Initialize();
		}
		else
			flurry.IsEnabled = false;
		#endregion
	#region in app 
		if (activePlugins.inAppPurchasing){
			StartCoroutine(TryInitIABUntilCoinStoreIsReady(0.5f));
		}
	#endregion
	}

	#endregion
	
	private PluginActivation GetCurrentPluginActivation(){
		switch(GameConfiguration.version)
		{
			case GameConfiguration.GameVersion.AndroidFree:
				return androidFreePluginActivation;
			case GameConfiguration.GameVersion.AndroidPremium:
				return androidPremiumPluginActivation;
			case GameConfiguration.GameVersion.iOSFree:
				return iOSFreePluginActivation;
			case GameConfiguration.GameVersion.iOSPremium:
				return iOSPremiumPluginActivation;
		}
		// Any other version, including Unsupported, gets a fresh set with every flag false.
		return new PluginActivation();
	}

	IEnumerator TryInitIABUntilCoinStoreIsReady(float waitTime){
		// Polls every waitTime seconds (0.5 from InitializePlugins) until the menu handler has a
		// coin store menu, then has its product bar start Android billing.
		while (MenuHandler.Instance.coinStoreMenu == null)
		{//just wait for it to be not null
			yield return new WaitForSeconds(waitTime);
		}
		//ready, init
		MenuHandler.Instance.coinStoreMenu.productBarContainer.InitAndroidIAB();
	}
}
