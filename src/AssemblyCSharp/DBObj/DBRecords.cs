using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>
	/// The saved data's storage: one record per line under a PlayerPrefs key, fields separated by '|'.
	/// </summary>
	internal static class DBRecords
	{
		public static List<string[]> Load(string key)
		{
			List<string[]> records = new List<string[]>();
			foreach (string line in PlayerPrefs.GetString(key, "").Split('\n')) {
				if (line.Length > 0) {
					records.Add(line.Split('|'));
				}
			}
			return records;
		}

		public static void Save(string key, List<string[]> records)
		{
			List<string> lines = new List<string>();
			foreach (string[] r in records) {
				lines.Add(string.Join("|", r));
			}
			PlayerPrefs.SetString(key, string.Join("\n", lines.ToArray()));
			PlayerPrefs.Save();
		}

		/// <summary>Replaces the first record whose leading fields equal the key fields, or appends it.</summary>
		public static void Upsert(string key, string[] record, int keyFields)
		{
			List<string[]> records = Load(key);
			for (int i = 0; i < records.Count; i++) {
				if (Matches(records[i], record, keyFields)) {
					records[i] = record;
					Save(key, records);
					return;
				}
			}
			records.Add(record);
			Save(key, records);
		}

		public static bool Matches(string[] a, string[] b, int keyFields)
		{
			if (a.Length < keyFields || b.Length < keyFields) return false;
			for (int i = 0; i < keyFields; i++) {
				if (a[i] != b[i]) return false;
			}
			return true;
		}

		/// <summary>Removes every record whose first field is the name.</summary>
		public static void RemoveByName(string key, string name)
		{
			List<string[]> records = Load(key);
			records.RemoveAll(r => r[0] == name);
			Save(key, records);
		}

		public static void Delete(string key)
		{
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.Save();
		}
	}
}
