/*
 * Shows interstitial ads on Android at most once per interstitialFrequency seconds of real time.
 * TryShowInterstitial checks that Init has enabled the manager and that the cooldown has passed.
 * It then records the time and name in static fields and requests an AdMob ad, using a unit id
 * chosen per name. The AdMob event handlers display the ad once it arrives. When loading fails,
 * they fall back to Chartboost with the recorded name, as does a request that throws.
 */
using UnityEngine;
using System.Linq;

public class InterstitialManager : MonoBehaviour
{
	
/*
 *		SHARED
 */
	
	public string defaultAdMobInterstitialUnitID;
	
	/// <summary>
	/// Inspector entry that maps an interstitial name to its own AdMob unit id.
	/// </summary>
	[System.Serializable()] public class CustomAdMobInterstitialID
	{
		public InterstitialName name;
		public string adMobUnitId;
	}
	public CustomAdMobInterstitialID[] adMobCustomIds;
	
	private bool isEnabled;
	
/*
 *		MANAGER
 */
	
	public float interstitialFrequency = 80f;
	/// <summary>
	/// Static, so the cooldown is shared by every instance. Because it starts at 0, the first ad
	/// can show only after interstitialFrequency seconds since startup, which is 80 by default.
	/// </summary>
	private static float lastInterstitialTime = 0f;
	/// <summary>
	/// Remembered so the asynchronous failure handler can retry the same name through Chartboost.
	/// </summary>
	private static InterstitialName lastInterstitialID;
	
	private static InterstitialManager instance;
	public static string intID = "YOUR_ADMOB_ID";
	private static bool debugMode = true;
	
	public bool IsEnabled {
		get { return isEnabled; }
		private set { isEnabled = value; }
	}
	
	public static InterstitialManager Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		// The first instance to wake stays the singleton.
		if (instance == null) 
		{ 
			instance = this;
		}
	}
	
	public enum InterstitialName
	{
		game_launch,
		main_menu,
		tournament_sceen,
		skills_screen,
		coinstore_back,
		tuning_screen,
		pause_screen,
		app_resume,
		race_end_restart,
		race_end_next,
		congrat_continue
	
	}
	
	public void Init()
	{
		IsEnabled = true;
		//AdMob config
		AdwareBanner.Instance.InitAndroid();
		
		//Chartboost config
		ChartboostPersistent.Initialize();
	}
	
	public void TryShowInterstitial(InterstitialName ID)
	{
		if((IsEnabled == false) || (!IsInterstitialReady())) return;
		
		lastInterstitialID = ID;
		// The cooldown starts even on other platforms, where nothing is shown.
		lastInterstitialTime = Time.realtimeSinceStartup;
		
		//Android platform
		if (Application.platform == RuntimePlatform.Android)
		{
			ShowAdMobInterstitial(ID);
		}
		
	}
	private bool IsInterstitialReady()
	{
		return (Time.realtimeSinceStartup - lastInterstitialTime) >= interstitialFrequency;
	}
	
	private string GetAdMobUnitIDByInterstitialName(InterstitialName name)
	{
		// The first custom entry with this name wins, and a missing or empty id falls back to the
		// default unit id.
		string unitID = (from id in adMobCustomIds where id.name == name select id.adMobUnitId).FirstOrDefault();
		if(string.IsNullOrEmpty(unitID))
		{
			return defaultAdMobInterstitialUnitID;
		}
		else
		{
			return unitID;
		}
	}
	
	private void ShowAdMobInterstitial(InterstitialName name)
	{
		if(debugMode) Debug.Log("[InterstitialManager]: showing admob with name " + name);
		try{
			AdMobAndroid.requestInterstital(GetAdMobUnitIDByInterstitialName(name));
		}
		catch(System.Exception e) 
		{
			Debug.LogError(e.Message);
			// A request that throws goes straight to Chartboost with the same name.
			ShowChartboostInterstitial(name);
		}
	}
	
	private void ShowChartboostInterstitial(InterstitialName name)
	{
		if(false == string.IsNullOrEmpty(name.ToString())) 
		{
			if(debugMode)Debug.Log("[InterstitialManager]: showing Chartboost with name " + name);
			// Chartboost receives the enum member's name as text.
			ChartboostPersistent.ShowInterstitial(name.ToString());
		}
	}
	
	void OnEnable()
	{
		// Listen to all impression-related events
		AdMobAndroidManager.interstitialDismissingScreenEvent += InterstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += InterstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += InterstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		AdMobAndroidManager.interstitialDismissingScreenEvent -= InterstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= InterstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent -= InterstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent -= InterstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= InterstitialReceivedAdEvent;
	}
	
	void InterstitialDismissingScreenEvent()
	{
		if(debugMode) Debug.Log("[InterstitialManager]: interstitialDismissingScreenEvent");
		AdMobAndroid.displayInterstital();
	}
	void InterstitialFailedToReceiveAdEvent( string error )
	{
		if(debugMode) Debug.Log("[InterstitialManager]: interstitialFailedToReceiveAdEvent: " + error);
		ShowChartboostInterstitial(lastInterstitialID);
	}
	void InterstitialLeavingApplicationEvent()
	{
		if(debugMode) Debug.Log("[InterstitialManager]: interstitialLeavingApplicationEvent");
	}
	void InterstitialPresentingScreenEvent()
	{
		if(debugMode) Debug.Log("[InterstitialManager]: interstitialPresentingScreenEvent");
	}
	void InterstitialReceivedAdEvent()
	{
		if(debugMode) Debug.Log("[InterstitialManager]: interstitialReceivedAdEvent");
		// The loaded ad is displayed as soon as it is received.
		AdMobAndroid.displayInterstital();
	}
	
}
