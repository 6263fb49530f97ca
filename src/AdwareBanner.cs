using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using Common;

/// <summary>
/// AdwareBanner.
/// Base class for mobile banner ad.
/// 
/// How to use:
/// 
/// In first scene (some default scene which will be loaded first) attach
/// AdwareBanner component to some gameobject.
/// In component attributes set the Android publisher id.
///  
/// Call Init() on first scene to init the ad sdk and show the banner.
/// 
/// </summary>

public class AdwareBanner : MonoBehaviour 
{
    /// <summary>
    /// Banner types available.
    /// Currently only is available iAD, AdMob banner type and 'Nothing'.
    /// </summary>
	public enum BannerType
	{
		NOTHING,
		IAD,
		ADMOB
	}

    /// <summary>
    /// Call this delegate to be notified when banner state is changed. 
    /// </summary> 
	public delegate void BannerChangedEventHandler(BannerType newBannerType);
	/// <summary>
	/// Raised only when ActiveBannerType actually changes value.
	/// </summary>
	public event BannerChangedEventHandler bannerChangedEvent;

	public bool isEnabled = false;

    /// <summary>
    /// Enabled when banner running on PC, so that is shown the banner
    /// which will appear on iOS platform.
    /// New banners are layed out differently for Android/iOS so this is used
    /// for testing banners on PC.
    /// </summary>
	public bool pcTestMode = false;

    /// <summary>
    /// Enable banner, if not banner is not displayed. 
    /// </summary>
	public bool enableBanner = false;

    /// <summary>
    /// Android publish ID.
    /// </summary>
	public string androidPublisherID;
	
    /// <summary>
    /// Turn on debug to print status and errors to console.
    /// </summary>
	public bool debugMode;
	
    /// <summary>
    /// Enable test banners on Android.
    /// </summary>
	public bool androidAdMobTestMode;

    /// <summary>
    /// List of device IDs which show test banner.
    /// </summary>
	public string[] adMobTestDevices;

	private static AdwareBanner instance;
	private static float BANNERSIZE_ANDROID = 30.5f;

	public BannerType ActiveBannerType
	{
		get { return activeBannerType;  }
		private set 
		{
			if (activeBannerType != value)
			{
				activeBannerType = value;
				if (bannerChangedEvent != null)
					bannerChangedEvent(value);			
			}
		}
	}

	private BannerType activeBannerType = BannerType.NOTHING;

	public static AdwareBanner Instance 
	{
		get { return instance; }
	}

    public bool AdMobTestMode = true;
    public AdMobAdPosition adMobPosition = AdMobAdPosition.BOTTOM;
	private MenuHandler menuHandler;
	private int DeviceID = 3;
    private bool bAdMobCreated = false;
    public Camera orthoCamera;

	/// <summary>
	/// The first instance becomes the static Instance; later ones do not replace it.
	/// </summary>
	private void Awake()
	{
		if (instance == null) 
		{
			instance = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		this.menuHandler = MenuHandler.Instance;
	}

    public void Init()
	{
		if (debugMode)
			Debug.Log("[AdwareBanner]: Initializing");

		if (pcTestMode)
		{
			this.menuHandler.SetAnchorOffset(this.menuHandler.anchoring.topAdPreset);
			ActiveBannerType = BannerType.IAD;
		}

		// banner should be there for all app lifetime
		// usually this component is in the first scene which is always loaded
		DontDestroyOnLoad(this);

		// Later checks override earlier ones, so a width of 640 ends as DeviceID 5 and any width
		// of at least 1536 as 6; unmatched widths keep 3.
		if (Screen.width == 480 || Screen.width == 320)
			DeviceID = 4;
		if (Screen.width == 960 || Screen.width == 640)
			DeviceID = 1;
		if (Screen.width == 1024 || Screen.width == 768)
			DeviceID = 2;
		if (Screen.width == 1136 || Screen.width == 640)
			DeviceID = 5;
		if (Screen.width >= 2048 || Screen.width >= 1536) // So far the max. resolution, iPhone 6 Plus is 1900 something x 1200 something
			DeviceID = 6;

		// banner is hidden when something is purchased
		if (!AssemblyCSharp.DBObj.PurchasedCoins.Load() || 
			MenuPlayer.getMenuPlayerInstance().IsPhoneRooted) 
		{
			enableBanner = true;	
		}
		else
		{
			enableBanner = false;	
		}

		// init appropriate banner
		this.InitAndroid();
		this.ShowBanner();
	}

	private void ShowBanner()
	{
		this.ShowAndroidBanner();
	}

	public void RemoveBannerAd()
	{
		this.RemoveAndroidBannerAd();
		this.enableBanner = false;
		this.ActiveBannerType = BannerType.NOTHING;
	}
		
	/// <summary>
	/// Converts the banner's pixel height into world units on the ortho camera and uses it as the
	/// offset for the UI anchor presets.
	/// </summary>
	private void SetAdPreset(float bannerHeight)
	{
		Debug.Log(bannerHeight);

		Vector3 bottom = this.orthoCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 50f));
		Vector3 top = this.orthoCamera.ScreenToWorldPoint(new Vector3(0f, bannerHeight, 50f));
		this.menuHandler.anchoring.bottomAdPreset.bottom = (top - bottom).y;
		this.menuHandler.anchoring.topAdPreset.top = -(top - bottom).y;
	}

	/// ANDROID /////////////////////////////////////////////////////////////

	void OnEnable()
	{
		SubscribeAdMobEvents();
	}

	void OnDisable()
	{
		UnsubscribeAdMobEvents();
	}

	private bool isAndroidAdMobInited = false;

	/// <summary>
	/// The guard makes repeated Init calls initialise the SDK once; test devices must be set before
	/// init.
	/// </summary>
	public void InitAndroid()
	{
		if (isAndroidAdMobInited)
			return;
		isAndroidAdMobInited = true;

		if (debugMode)
			Debug.Log("[AdwareBanner]: Initializing Android");

		if (androidAdMobTestMode)
			AdMobAndroid.setTestDevices(adMobTestDevices);

		AdMobAndroid.init(androidPublisherID);
	}

	private void SubscribeAdMobEvents()
	{
        AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
        AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
    }

	private void UnsubscribeAdMobEvents()
	{
        AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
        AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
    }

	private void ShowAndroidBanner()
	{
		if (!enableBanner)
			return;

		// No banner is created in the editor.
		if (Application.platform == RuntimePlatform.OSXEditor || 
		    Application.platform == RuntimePlatform.WindowsEditor)
		{	
			return;
		}

		// The banner is created at most once per component lifetime.
		if (!bAdMobCreated)
		{
            if (DeviceID == 1 || DeviceID == 5 || DeviceID == 3 || DeviceID == 4)
			{
				AdMobAndroid.createBanner (AdMobAndroidAd.BANNER, AdMobAdPlacement.TOP_CENTER);
			}
			else
			{
				AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, AdMobAdPlacement.TOP_CENTER);
			}
			bAdMobCreated = true;
		}
	}

    private void RemoveAndroidBannerAd()
    {
        AdMobAndroid.destroyBanner();
    }

	/// ANDROID ADMOB BANNER EVENT RECEIVERS /////////////////////////////////////////////////////////

    void failedToReceiveAdEvent(string error)
    {
        Debug.Log("[AdwareBanner]: failedToReceiveAdEvent: " + error);
        ActiveBannerType = BannerType.NOTHING;
    }

    void receivedAdEvent()
    {
        if (debugMode)
            Debug.Log("[AdwareBanner]: receivedAdEvent");

        // The banner height in density-independent units is converted to pixels by the screen
        // density.
        SetAdPreset(BANNERSIZE_ANDROID * AndroidNativeUtils.DisplayMetrics.Density);
        ActiveBannerType = BannerType.ADMOB;
    }
}
