// Stand-in for the Tapjoy Android plugin: a tap-points ledger kept in memory for the run.
using System;
using UnityEngine;

public class TapjoyAndroid
{
	internal static int points;

	public static void init(string appId, string secretKey, bool enableLogging) { Debug.Log("Tapjoy: init " + appId); }
	public static void actionComplete(string actionId) { Debug.Log("Tapjoy: actionComplete " + actionId); }
	public static void showOffers() { Debug.Log("Tapjoy: showOffers"); }
	public static void getTapPoints() { int balance = points; World.Later(() => TapjoyAndroidManager.RaisePoints(balance)); }
	/// <summary>
	/// The award only changes the in-memory count and raises no manager event, where the real
	/// plugin reports the award's result asynchronously.
	/// </summary>
	public static void awardTapPoints(int amount) { points += amount; Debug.Log("Tapjoy: award " + amount + " -> " + points); }
	public static void spendTapPoints(int amount) { points -= amount; Debug.Log("Tapjoy: spend " + amount + " -> " + points); }
}

public class TapjoyAndroidManager
{
	public static event Action<int> getUpdatePointsEvent;
	public static event Action<string> getUpdatePointsFailedEvent;
	public static event Action<string> getAwardPointsResponseFailedEvent;
	public static event Action<string> earnedTapPointsEvent;

	internal static void RaisePoints(int balance) { getUpdatePointsEvent?.Invoke(balance); }
}
