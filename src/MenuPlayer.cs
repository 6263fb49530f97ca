using System.IO;
using UnityEngine;
using AssemblyCSharp.DBObj;

/// <summary>The player in the menus: the current snail, kept while it stays current, and the dev switches.</summary>
public class MenuPlayer : MonoBehaviour
{
	private static MenuPlayer instance;
	private static readonly string[] rootMarkers = { "/system/bin/su", "/system/xbin/su", "/Applications/Cydia.app" };

	public bool IsPhoneRooted;
	public bool getPlayerScoreFromReference;
	public bool unlockAllLevels;

	private Snails currentSnail;

	public static MenuPlayer getMenuPlayerInstance()
	{
		if (instance == null) {
			GameObject go = GameObject.Find("MenuPlayer");
			if (go != null) instance = go.GetComponent<MenuPlayer>();
		}
		return instance;
	}

	void Awake()
	{
		if (instance == null) instance = this;
		IsPhoneRooted = PluginManager.activePlugins != null && PluginManager.activePlugins.jailBreakDetect
			&& System.Array.Exists(rootMarkers, p => File.Exists(p) || Directory.Exists(p));
	}

	/// <summary>Reloaded when none is cached or another snail has become current (as after a reset).</summary>
	public Snails CurrentSnail {
		get {
			if (currentSnail == null || currentSnail.Name != PlayerPrefs.GetString("CurrentSnail", "")) {
				currentSnail = Snails.loadCurrentSnail();
			}
			return currentSnail;
		}
	}
}
