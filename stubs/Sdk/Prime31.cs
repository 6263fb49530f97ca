// Stand-in for the Prime31 Android plugins: AdMob and Google In-App Billing, and Prime31.Utils.
// No ad network or store is here: ads fail to arrive, and billing answers unpaid. Only a test's own
// call (GoogleIAB.TestSucceedPurchase / TestQueryInventory) makes a purchase or an inventory succeed.
// Like the device plugins, the store answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace P31RestKit
{
	/// <summary>The REST kit namespace the plugins share; the game only imports it.</summary>
	public static class P31RestKitVersion { }
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log("Prime31: " + obj); }
	}
}

public enum AdMobAndroidAd { BANNER }
public enum AdMobAdPlacement { TOP_CENTER }
public enum AdMobAdPosition { BOTTOM }

public class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("AdMob: init " + publisherId); }
	public static void setTestDevices(string[] testDevices) { Debug.Log("AdMob: test devices " + testDevices?.Length); }
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMob: createBanner " + type + " " + placement);
		AdMobAndroidManager.RaiseBannerFailed("no ad network");
	}
	public static void destroyBanner() { Debug.Log("AdMob: destroyBanner"); }
	public static void requestInterstital(string interstitialUnitId)
	{
		Debug.Log("AdMob: requestInterstital " + interstitialUnitId);
		AdMobAndroidManager.RaiseInterstitialFailed("no ad network");
	}
	public static void displayInterstital() { Debug.Log("AdMob: displayInterstital"); }
}

public class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action interstitialDismissingScreenEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialLeavingApplicationEvent;
	public static event Action interstitialPresentingScreenEvent;

	internal static void RaiseBannerFailed(string reason) { failedToReceiveAdEvent?.Invoke(reason); }
	internal static void RaiseInterstitialFailed(string reason) { interstitialFailedToReceiveAdEvent?.Invoke(reason); }
}

public class GooglePurchase
{
	public string productId { get; set; }
	public string orderId { get; set; }
}

public class GoogleSkuInfo
{
	public string title { get; set; }
	public string price { get; set; }
	public string description { get; set; }
	public string productId { get; set; }
}

public class GoogleIAB
{
	public static void init(string publicKey) { World.Later(() => GoogleIABManager.RaiseNotSupported("no billing service")); }
	public static void enableLogging(bool shouldEnable) { Debug.Log("GoogleIAB: logging " + shouldEnable); }
	public static void queryInventory(string[] skus) { World.Later(() => GoogleIABManager.RaiseQueryFailed("no billing service")); }
	private static string pendingPurchase;

	public static void purchaseProduct(string sku)
	{
		pendingPurchase = sku;
		World.Later(() => {
			if (pendingPurchase != sku) return;
			pendingPurchase = null;
			GoogleIABManager.RaisePurchaseFailed("unpaid: no billing service");
		});
	}

	/// <summary>Test-only: the store reports a successful purchase of sku; it answers that purchase if it is pending.</summary>
	public static void TestSucceedPurchase(string sku)
	{
		if (pendingPurchase == sku) pendingPurchase = null;
		GoogleIABManager.RaisePurchased(new GooglePurchase { productId = sku });
	}

	/// <summary>Test-only: the store answers an inventory query with these products.</summary>
	public static void TestQueryInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { GoogleIABManager.RaiseInventory(purchases, skus); }
}

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseNotSupported(string error) { billingNotSupportedEvent?.Invoke(error); }
	internal static void RaiseQueryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
	internal static void RaisePurchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	internal static void RaisePurchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void RaiseInventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
}
