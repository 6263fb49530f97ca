using System;
using UnityEngine;

/// <summary>
/// The game's edition, read once from the GameConfiguration resource; it picks the plugins and the
/// business model that prices the parts.
/// </summary>
public class GameConfiguration
{
	public enum GameVersion
	{
		Unsupported,
		AndroidFree,
		AndroidPremium,
		iOSFree,
		iOSPremium
	}

	public enum BusinessModel
	{
		Free,
		Premium
	}

	public static GameVersion version = readVersion();

	public static GameConfiguration Instance = new GameConfiguration();

	public BusinessModel businessModel;

	private GameConfiguration()
	{
		businessModel = (version == GameVersion.AndroidPremium || version == GameVersion.iOSPremium) ? BusinessModel.Premium : BusinessModel.Free;
	}

	private static GameVersion readVersion()
	{
		TextAsset asset = Resources.Load("GameConfiguration") as TextAsset;
		GameVersion v;
		if (asset != null && Enum.TryParse(asset.text.Trim(), out v)) {
			return v;
		}
		return GameVersion.Unsupported;
	}
}
