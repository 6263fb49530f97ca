/*
 * Wraps the Amazon GameCircle client as a scene singleton. Initialize subscribes the ready and
 * not-ready logging handlers, then starts the client with achievements and Whispersync switched on
 * from PluginManager.activePlugins. After that, UpdateAchievement reports progress, and the static
 * Whispersync helpers read and write string values under a key. Initialize reads activePlugins, so
 * that field must be assigned before it runs.
 */
using UnityEngine;
public class AmazonGameCircleManagerEX : MonoBehaviour {

	/// <summary>
	/// These IDs are static and not readonly, so any code can reassign them at runtime.
	/// </summary>
	public static string TOUR1_COMPLETED_ACHI_ID = "Tour1Completed";
	public static string TOUR2_COMPLETED_ACHI_ID = "Tour2Completed";
	public static string TOUR3_COMPLETED_ACHI_ID = "Tour3Completed";
	public static string TOUR4_COMPLETED_ACHI_ID = "Tour4Completed";

	public bool debugMode;

	private static AmazonGameCircleManagerEX instance;
	public static AmazonGameCircleManagerEX Instance{
		get{return instance;}
	}

	/// <summary>
	/// The first instance to wake becomes Instance; later instances leave it unchanged.
	/// </summary>
	void Awake(){
		if (instance == null){
			instance = this;
		}
	}

	#region just call this, ags will handle everything
	public void Initialize(){
		AGSClient.ServiceReadyEvent += serviceReadyHandler;
		AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;

		bool initGameServices = false;
		bool initGameCircleAchievements = PluginManager.activePlugins.amazonAchievements;
		bool initGameCircleWhispersync = PluginManager.activePlugins.amazonWhisperSync;
		
		// The game-services argument is always passed as false here; only the two feature flags
		// vary.
		AGSClient.Init(initGameServices, initGameCircleAchievements, initGameCircleWhispersync);

		if (debugMode) Debug.Log("AmazonGameCircle ready-e? " + AGSClient.IsServiceReady());
	}
	
	#endregion

	#region achievements crap
	public void UpdateAchievement(string achievementID, float progress)
	{
		if (debugMode) Debug.Log(string.Format("[GameCircle]: Reporting achievement with ID {0}, progress {1}.", achievementID, progress));
		// When the service is not ready the report is dropped, not queued, so progress sent before
		// ServiceReadyEvent fires is lost.
		if (!AGSClient.IsServiceReady())
			return;
		AGSAchievementsClient.UpdateAchievementProgress(achievementID, progress);
	}
	#endregion

	#region whispersync crap
	public static void SetWhisperString(string key, string value)
	{
		// The nested using blocks dispose the syncable string first and then the game-data map,
		// once the value has been set.
		using (AGSGameDataMap whisperData = AGSWhispersyncClient.GetGameData())
		{
			using (AGSSyncableDeveloperString setString = whisperData.getDeveloperString(key))
			{
				setString.setValue(value);
			}
		}
	}

	public static string GetWhisperString(string id)
	{
		string value = string.Empty;
		using (AGSGameDataMap whisperData = AGSWhispersyncClient.GetGameData())
		{
			using (AGSSyncableDeveloperString getString = whisperData.getDeveloperString(id))
			{
				// value starts as string.Empty but is overwritten by the syncable string's
				// ToString once the key has been looked up.
				value = getString.ToString();
			}
		}

		return value;
	}
	#endregion
	#region event handling
	void OnEnable(){
	}

	void OnDisable(){
	}

	void serviceReadyHandler()
	{
		if (debugMode) Debug.Log("AGS service is ready! We happy, Vincent!");
	}
	
	void serviceNotReadyHandler(string error)
	{
		if (debugMode) Debug.Log("We no happy, service is not ready. Error: " + error);
	}
	
	void updateAchievementSucceeded(string achievementId)
	{
		if (debugMode) Debug.Log(string.Format("[GameCircle]: Reporting achievement with ID {0} failed.", achievementId));
		
    }
	
	void updateAchievementFailed(string achievementId, string error)
	{
		if (debugMode) Debug.Log(string.Format("[GameCircle]: Reporting achievement with ID {0}, error message: {1}.", achievementId, error));
		
    }
	#endregion

}
