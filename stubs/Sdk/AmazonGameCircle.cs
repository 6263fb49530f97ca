// Stand-in for Amazon GameCircle: the service never becomes ready; Whispersync keeps developer
// strings in memory for the run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;
	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync) { ServiceNotReadyEvent?.Invoke("no GameCircle service"); }
	public static bool IsServiceReady() { return false; }
}

public class AGSAchievementsClient
{
	/// <summary>
	/// Progress only goes to the log, where the real client reports it to the GameCircle service.
	/// </summary>
	public static void UpdateAchievementProgress(string achievementId, float progress) { Debug.Log("GameCircle: achievement " + achievementId + " " + progress); }
}

public class AGSWhispersyncClient
{
	private static readonly AGSGameDataMap data = new AGSGameDataMap();
	public static AGSGameDataMap GetGameData() { return data; }
}

public class AGSGameDataMap : IDisposable
{
	private readonly Dictionary<string, AGSSyncableDeveloperString> strings = new Dictionary<string, AGSSyncableDeveloperString>();
	public AGSSyncableDeveloperString getDeveloperString(string name)
	{
		if (!strings.TryGetValue(name, out AGSSyncableDeveloperString s)) strings[name] = s = new AGSSyncableDeveloperString();
		return s;
	}
	public void Dispose() { }
}

public class AGSSyncableDeveloperString : IDisposable
{
	private string value;
	public void setValue(string val) { value = val; }
	public override string ToString() { return value; }
	public void Dispose() { }
}
