/*
 * Keeps the new-skill markers under one PlayerPrefs key as comma-separated code:level pairs. Add
 * collects into a pending dictionary, seeded from storage on first use, and Save writes that whole
 * dictionary back. Load on its own returns only the stored state, without pending additions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The "new" markers of skills won in races: code to level.</summary>
	public static class NewSkillsDB
	{
		private const string KEY = "NewSkills";
		private static Dictionary<int, int> pending;

		/// <summary>A new copy of the stored markers.</summary>
		public static Dictionary<int, int> Load()
		{
			Dictionary<int, int> markers = new Dictionary<int, int>();
			foreach (string pair in PlayerPrefs.GetString(KEY, "").Split(',')) {
				string[] parts = pair.Split(':');
				// A pair without exactly one ':' is skipped, which covers the empty string of a
				// first run; a repeated code overwrites the earlier one.
				if (parts.Length == 2) markers[int.Parse(parts[0])] = int.Parse(parts[1]);
			}
			return markers;
		}

		public static void Add(int skillCode, int level)
		{
			if (pending == null) pending = Load();
			pending[skillCode] = level;
		}

		public static void Save()
		{
			if (pending == null) pending = Load();
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<int, int> kv in pending) {
				pairs.Add(kv.Key + ":" + kv.Value);
			}
			PlayerPrefs.SetString(KEY, string.Join(",", pairs.ToArray()));
			PlayerPrefs.Save();
		}

		public static void Clear()
		{
			DBRecords.Delete(KEY);
			pending = new Dictionary<int, int>();
		}
	}
}
