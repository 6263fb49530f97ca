/*
 * Drives the Tapjoy SDK for the current platform. Awake maps the runtime platform, Initialize
 * subscribes to the Android point callbacks and starts the SDK once, and each public action
 * initialises lazily before acting. SyncTapPoints fetches the server balance, waits for the
 * callback to store it in tapPoints, then awards or spends the difference so the server matches
 * the local wallet. The iOS branches do nothing, and ActionComplete, ShowOfferWall, GetPoints and
 * SyncTapPoints return at once while IsEnabled is false.
 */
using UnityEngine;
using System.Collections;

public class TapJoyManager : MonoBehaviour {

	public enum TapJoyPlatform {
		Unsupported,
		Android,
		iOS
	}

	public event System.Action<string> tapPointsAwarded;

	#region vars
	public string tapJoyAppID;
	public string tapJoySecret;

	private TapJoyPlatform platform;
	private static TapJoyManager instance;
	/// <summary>
	/// True from GetPoints until a points or failure callback arrives; UpdateTapPoints polls it
	/// before comparing balances.
	/// </summary>
	private bool tapPointUpdateInProgress;
	private int tapPoints;
	private bool isInitialized;
	private bool isEnabled;
	public bool debugMode = true;
	#endregion

	#region properties
	public static TapJoyManager Instance
	{
		get{ return instance; }
	}

	/// <summary>
	/// Reflects only the platform, not whether Initialize has run or IsEnabled is set.
	/// </summary>
	public bool IsAvailable{
		get{
			return (platform != TapJoyPlatform.Unsupported);
		}
	}

	public bool IsEnabled{
		get{ return isEnabled;}
		set{isEnabled = value;}
	}
	#endregion

	#region MonoBehaviour methods
	void Awake(){
		if (instance == null){
			instance = this;
		}
		switch(Application.platform){
		case RuntimePlatform.Android:
			platform = TapJoyPlatform.Android;
			break;
		case RuntimePlatform.IPhonePlayer:
			platform = TapJoyPlatform.iOS;
			break;
		default:
			platform = TapJoyPlatform.Unsupported;
			break;
		}
	}
	#endregion
	#region public methods
	public void Initialize(){
		// The early return on isInitialized makes repeated calls do nothing, so CheckHandleInit
		// can call this freely before every action.
		if (!IsEnabled || isInitialized)
			return;

		isInitialized = true;
		// OnEnable subscribes only when IsEnabled is true, so it is called here, after the enabled
		// check, to attach the Android point callbacks.
		OnEnable();
		
		switch(platform){
		case TapJoyPlatform.Android:
			if (debugMode) Debug.Log("[TapJoyManager]: Initializing for Android");
			TapjoyAndroid.init(tapJoyAppID, tapJoySecret, false);
			break;
		case TapJoyPlatform.iOS:
			if (debugMode) Debug.Log("[TapJoyManager]: Initializing for iOS");
			break;
		default:
			if (debugMode) Debug.Log("[TapJoyManager]: Unsupported platform, not initializing");
			break;
		}
	}

	void CheckHandleInit(){
		if (!isInitialized)
			Initialize();
	}

	/// <summary>
	/// Completes the action.
	/// </summary>
	/// <param name='actionID'>
	/// Action ID is a string defined on the Tapjoy Dashboard.
	/// </param>
	public void ActionComplete(string actionID){
		if (!IsEnabled)
			return;

		if (debugMode) Debug.Log("[TapJoy]: completed action " + actionID);
		CheckHandleInit();
		switch(platform){
		case TapJoyPlatform.Android:
			TapjoyAndroid.actionComplete(actionID);
			break;
		case TapJoyPlatform.iOS:
			break;
		}
	}

	/// <summary>
	/// Displays an Offer Wall on top of your app
	/// </summary>
	public void ShowOfferWall(){
		if (!IsEnabled) return;

		if (debugMode) Debug.Log("[TapJoy]: showing offer wall");

		CheckHandleInit();
		switch(platform){
		case TapJoyPlatform.Android:
			TapjoyAndroid.showOffers();
			break;
		case TapJoyPlatform.iOS:
				break;
		}
	}
	#region TapPoints
	/// <summary>
	/// Get tap points
	/// </summary>
	public void GetPoints(){
		if (!IsEnabled) return;

		if (debugMode) Debug.Log("[TapJoy]: Getting tap points");

		CheckHandleInit();
		switch(platform){
		case TapJoyPlatform.Android:
			TapjoyAndroid.getTapPoints();
			break;
		case TapJoyPlatform.iOS:
			break;
		}

		// UpdateTapPoints waits on this flag; only ReceivedTapPointsHandler and
		// FailedToReceiveTapPointsHandler clear it.
		tapPointUpdateInProgress = true;
	}
	/// <summary>
	/// Synchronizes the tap points.
	/// </summary>
	/// <param name='currentPoints'>
	/// Current points from the Wallet.
	/// </param>
	public void SyncTapPoints(int currentPoints){
		if (!IsEnabled)
			return;

		CheckHandleInit();
		// pointsToAdd is 0 here, so the target balance is currentPoints alone.
		StartCoroutine( UpdateTapPoints(currentPoints, 0) );
	}

	IEnumerator UpdateTapPoints( int currentPoints, int  pointsToAdd){
		//we need the updated points
		GetPoints();
		// Polls every 0.3 seconds; the loop ends only when one of the two point callbacks clears
		// the flag.
		while(tapPointUpdateInProgress)
			yield return new WaitForSeconds(0.3f);
		
		// Example: a local wallet of 120 against a server balance of 100 gives 20 to award; a
		// server balance of 150 gives -30, so 30 are spent; equal balances do nothing.
		int difference = (currentPoints + pointsToAdd) - tapPoints;
		//dif > 0? We need to award, dif < 0, we need to remove.
		if (difference > 0) AwardTapPoints (difference);
		else if (difference < 0) SpendTapPoints (-difference);
	}
	
	void AwardTapPoints(int points){
		if (debugMode) Debug.Log("[TapJoy]: Awarding tap points count: " + points);
		switch(platform){
		case TapJoyPlatform.Android:
			TapjoyAndroid.awardTapPoints(points);
			break;
		case TapJoyPlatform.iOS:
			break;
		}
	}

	void SpendTapPoints(int points){
		if (debugMode) Debug.Log("[TapJoy]: Spending tap points count: " + points );
		switch(platform){
		case TapJoyPlatform.Android:
			TapjoyAndroid.spendTapPoints(points);
			break;
		case TapJoyPlatform.iOS:
			break;
		}
	}
	#endregion
	#endregion

	#region events
	void OnEnable(){
		if (!IsEnabled)
			return;
		TapjoyAndroidManager.getUpdatePointsEvent += ReceivedTapPointsHandler;
		TapjoyAndroidManager.getUpdatePointsFailedEvent += FailedToReceiveTapPointsHandler;
		// Award failures share the receive-failure handler, so they also stop any pending sync.
		TapjoyAndroidManager.getAwardPointsResponseFailedEvent += FailedToReceiveTapPointsHandler;
		TapjoyAndroidManager.earnedTapPointsEvent += TapPointsEarnedHandler;
	}

	void OnDisable(){
		if (!IsEnabled)
			return;
		TapjoyAndroidManager.getUpdatePointsEvent -= ReceivedTapPointsHandler;
		TapjoyAndroidManager.getUpdatePointsFailedEvent -= FailedToReceiveTapPointsHandler;
		TapjoyAndroidManager.getAwardPointsResponseFailedEvent -= FailedToReceiveTapPointsHandler;
		TapjoyAndroidManager.earnedTapPointsEvent -= TapPointsEarnedHandler;
	}
	public void ReceivedTapPointsHandler (int points){
		if (debugMode) Debug.Log("[TapJoy]: Received TapPoints number: " + points);
		// Storing the balance before clearing the flag means UpdateTapPoints always reads the new
		// value once its wait ends.
		tapPoints = points;
		tapPointUpdateInProgress = false;
	}

	public void FailedToReceiveTapPointsHandler(string error){
		if (debugMode) Debug.Log("[TapJoy]: Failed to receive TapPoints. error: " + error);
		// Stops every coroutine on this component, so a waiting UpdateTapPoints ends without
		// awarding or spending anything.
		StopAllCoroutines();
		tapPointUpdateInProgress = false;
	}

	/// <summary>
	/// The earned amount arrives as a string and is passed to tapPointsAwarded subscribers
	/// unchanged; nothing happens when there are none.
	/// </summary>
	public void TapPointsEarnedHandler(string points){
		if (tapPointsAwarded != null)
			tapPointsAwarded(points);
	}
	#endregion
}
