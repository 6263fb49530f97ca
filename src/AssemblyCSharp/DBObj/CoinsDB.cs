/*
 * Holds the coin balance in a single, lazily created instance that reads PlayerPrefs on first use;
 * nothing is written back until save.
 */
using System;
using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The coin balance; OnCoinChanged fires whenever the count changes.</summary>
	public class CoinsDB
	{
		private const string KEY = "Coins";
		private static CoinsDB instance;
		private int coinCount;

		public event Action<int> OnCoinChanged;

		public static CoinsDB getInstance()
		{
			if (instance == null) {
				instance = new CoinsDB();
				instance.coinCount = PlayerPrefs.GetInt(KEY, 0);
			}
			return instance;
		}

		public int CoinCount {
			get { return coinCount; }
			set {
				// Setting the same value fires nothing, so load raises OnCoinChanged only when
				// storage differs from memory: with 50 held and 80 stored, it fires with 80.
				if (coinCount == value) return;
				coinCount = value;
				if (OnCoinChanged != null) OnCoinChanged(coinCount);
			}
		}

		public int load()
		{
			CoinCount = PlayerPrefs.GetInt(KEY, 0);
			return CoinCount;
		}

		public void save()
		{
			PlayerPrefs.SetInt(KEY, coinCount);
			PlayerPrefs.Save();
		}
	}
}
