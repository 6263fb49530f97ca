using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>Set once any in-app purchase succeeded; it removes the ads.</summary>
	public static class PurchasedCoins
	{
		private const string KEY = "PurchasedCoins";

		public static bool Load()
		{
			return PlayerPrefs.GetInt(KEY, 0) == 1;
		}

		public static void Save(bool purchased)
		{
			PlayerPrefs.SetInt(KEY, purchased ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
