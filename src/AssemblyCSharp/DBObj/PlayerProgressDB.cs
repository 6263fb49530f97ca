using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>0 until the tuning shop has been finished once.</summary>
	public static class PlayerProgressDB
	{
		private const string KEY = "PlayerProgress";

		public static int Load()
		{
			return PlayerPrefs.GetInt(KEY, 0);
		}

		public static void Save(int progress)
		{
			PlayerPrefs.SetInt(KEY, progress);
			PlayerPrefs.Save();
		}
	}
}
