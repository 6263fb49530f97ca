/*
 * Keeps the first scene instance reachable through Instance and forwards calls to the Chartboost
 * binding. Initialize starts the binding, and ShowInterstitial shows an ad at a named location. On
 * Android, each release of Escape is passed to the binding's back-press handler.
 */
using UnityEngine;

public class ChartboostPersistent : MonoBehaviour
{
	public string appID;
	public string signature;
	
	private static ChartboostPersistent instance = null;
	public static ChartboostPersistent Instance
	{
		get { return instance; }
	}
	
	private static bool debugMode = true;
	
	void Awake()
	{
		if(instance == null)
			instance = this;
	}
	
	void Update()
	{
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
		{
			OnAndroidBackButton();
		}
	}
	
	public static void Initialize()
	{
		if(debugMode)
			Debug.Log("[Chartboost]: Initializing.");
		
		Chartboost.CBBinding.init();
	}
	
	public static void ShowInterstitial(string location)
	{
		if(debugMode)
			Debug.Log("[Chartboost]: Showing interstitial at location: " + location);
		
		Chartboost.CBBinding.showInterstitial(location);
	}
	
	public static void OnAndroidBackButton()
	{
		// Only a true result from the binding is logged.
		if(Chartboost.CBBinding.onBackPressed())
		{
			Debug.Log("[Chartboost]: Stepping back on Android back button");
		}
	}
}
