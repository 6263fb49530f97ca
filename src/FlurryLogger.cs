/*
 * Sends analytics events to the Flurry Android agent or to the iOS manager, depending on a
 * platform chosen in Initialize, which has to run before events are sent. The platform and the
 * enabled flag are static, so the static LogEvent overloads share them with the instance. In the
 * editors, or with enableFlurry off, Initialize leaves the platform as it was, None at start.
 * Events then reach the Unity log only when debugMode is set. On Android, pausing ends the session
 * and resuming restarts it with the key kept in currentAPIKey.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class FlurryLogger : MonoBehaviour
{
	public string AndroidApiKey;
	public string iPhoneApiKey;
	public string iPhoneCydiaApiKey;
	
	/// <summary>
	/// Key of the running session, reused when an Android session restarts after a pause.
	/// </summary>
	private string currentAPIKey;
	
	private static FlurryPlatform platform = FlurryPlatform.None;
	public static FlurryPlatform Platform
	{
		get { return platform; }
	}
	
	public enum FlurryPlatform
	{
		None = 0,
		Android = 1,
		iOS = 2
	}
	
	private static FlurryLogger instance = null;
	public static FlurryLogger Instance
	{
		get { return instance; }
	}
	
	private static bool debugMode = false;
	
	public bool enableFlurry = true;
	
	private static bool isEnabled;
	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
		set
		{
			// Disabling also clears the platform, so later calls fall to the default branch;
			// enabling does not restore it, Initialize does.
			isEnabled = value;
			if(!value)
				platform = FlurryPlatform.None;
		}
	}
	
	void Awake()
	{
		if(instance == null)
			instance = this;
	}
	
	public void Initialize()
	{
		IsEnabled = true;
		
		// Outside the editors, an iOS device takes the iOS branch and any other player platform is
		// treated as Android.
		if(enableFlurry && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			platform = Application.platform == RuntimePlatform.IPhonePlayer ? FlurryPlatform.iOS : FlurryPlatform.Android;
		}
		
		switch(Platform)
		{
		case FlurryPlatform.Android:
			currentAPIKey = AndroidApiKey;
			FlurryAgent.Instance.onStartSession(AndroidApiKey);
			break;
		case FlurryPlatform.iOS:
			// Rooted devices report under a separate iOS key.
			if(MenuPlayer.getMenuPlayerInstance().IsPhoneRooted)
			{
				currentAPIKey = iPhoneCydiaApiKey;
				FlurryIphoneManager.init(iPhoneCydiaApiKey);
			}
			else
			{
				currentAPIKey = iPhoneApiKey;
				FlurryIphoneManager.init(iPhoneApiKey);
			}
			break;
		default:
		case FlurryPlatform.None:
			
			break;
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(!isEnabled)
			return;
		
		switch(Platform)
		{
		case FlurryPlatform.Android:
			// True means the application is being paused.
			if(pauseStatus)
				FlurryAgent.Instance.onEndSession();
			else
				FlurryAgent.Instance.onStartSession(currentAPIKey);
			break;
		case FlurryPlatform.iOS:
			// Flurry Iphone SDK doesn't use sessions
			break;
		default:
			return;
		}
	}
	
	void OnApplicationQuit()
	{
		if(!isEnabled)
			return;
		
		switch(Platform)
		{
		case FlurryPlatform.Android:
			FlurryAgent.Instance.onEndSession();
			break;
		case FlurryPlatform.iOS:
			// Flurry Iphone SDK doesn't use sessions
			break;
		default:
			
			break;
		}
	}
	
	public static void LogEvent(string eventID)
	{
		if(!isEnabled)
			return;
		
		switch(Platform)
		{
		case FlurryPlatform.Android:
			FlurryAgent.Instance.logEvent(eventID);
			break;
		case FlurryPlatform.iOS:
			FlurryIphoneManager.logEvent(eventID);
			break;
		default:
			if(debugMode)
				Debug.Log("[Flurry]: " + eventID);
			break;
		}
	}
	
	public static void LogEvent(string eventID, Dictionary<string, string> parameters)
	{
		if(!isEnabled)
			return;
		
		switch(Platform)
		{
		case FlurryPlatform.Android:
			FlurryAgent.Instance.logEvent(eventID, parameters);
			break;
		case FlurryPlatform.iOS:
			FlurryIphoneManager.logEventWithParameters(eventID, parameters);
			break;
		default:
			if(debugMode)
				Debug.Log(GetFlurryParamsString(eventID, parameters));
			break;
		}
	}
	
	/// <summary>
	/// Builds a debug string with one line per parameter, each prefixed "1: ". For event "Win" with
	/// level = 3 it yields "[Flurry]: Win.\nParameters: 1: level - 3\n".
	/// </summary>
	public static string GetFlurryParamsString(string eventID, Dictionary<string, string> parameters)
	{
		StringBuilder parameterStringBuilder = new StringBuilder();
		
		foreach(KeyValuePair<string, string> parameter in parameters)
		{
			parameterStringBuilder.Append(string.Format("1: {0} - {1}\n", parameter.Key, parameter.Value));
		}
		
		return string.Format("[Flurry]: {0}.\nParameters: {1}", eventID, parameterStringBuilder.ToString());
	}
}
