using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>A racer's statistics (race_position, race_time); the owner's are saved at the finish.</summary>
	public class Statistics
	{
		private const string KEY = "Statistics";
		private readonly Dictionary<string, float> items = new Dictionary<string, float>();

		/// <summary>The value, or 0 when the name is absent.</summary>
		public float getItem(string key)
		{
			float value;
			return items.TryGetValue(key, out value) ? value : 0;
		}

		internal void setItem(string key, float value)
		{
			items[key] = value;
		}

		internal void save()
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, float> kv in items) {
				pairs.Add(kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture));
			}
			PlayerPrefs.SetString(KEY, string.Join(";", pairs.ToArray()));
			PlayerPrefs.Save();
		}

		public static void resetStatistics()
		{
			DBRecords.Delete(KEY);
		}
	}
}
