/*
 * Tracks unlocked snail parts as a set of snailName|partType|partCode strings, kept in DBRecords
 * as three-field records. unlockSkin changes only the in-memory set until save is called. A part
 * also counts as unlocked when BodypartLoader finds it and prices it at 0.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp.Reference;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The parts each snail has unlocked. A part with price 0 counts as unlocked.</summary>
	public class SkinsDB
	{
		private const string KEY = "Skins";
		private static SkinsDB instance;
		private HashSet<string> unlocked = new HashSet<string>();

		public static SkinsDB getInstance()
		{
			if (instance == null) {
				instance = new SkinsDB();
				instance.load();
			}
			return instance;
		}

		/// <summary>
		/// The fields are joined with '|' as DBRecords joins them, so a loaded record matches the
		/// key built here.
		/// </summary>
		private static string entry(SnailPartType partType, int partCode, string snailName)
		{
			return snailName + "|" + partType + "|" + partCode;
		}

		public void load()
		{
			unlocked = new HashSet<string>();
			foreach (string[] r in DBRecords.Load(KEY)) {
				unlocked.Add(string.Join("|", r));
			}
		}

		public void save()
		{
			List<string[]> records = new List<string[]>();
			foreach (string e in unlocked) {
				records.Add(e.Split('|'));
			}
			DBRecords.Save(KEY, records);
		}

		public bool isPartUnlocked(SnailPartType partType, int partCode, string snailName)
		{
			// The part type maps to the SelectedPartMode of the same name; Enum.Parse throws if no
			// mode has that name.
			SelectedPartMode mode = (SelectedPartMode)Enum.Parse(typeof(SelectedPartMode), partType.ToString());
			return unlocked.Contains(entry(partType, partCode, snailName)) || isFree(mode, partCode);
		}

		public void unlockSkin(SnailPartType partType, int partCode, string snailName)
		{
			unlocked.Add(entry(partType, partCode, snailName));
		}

		/// <summary>Like isPartUnlocked, but also prices the part in the given mode (a skin is priced as a skin).</summary>
		public bool CheckHandlePartUnlocked(SnailPartType partType, SelectedPartMode partMode, int partCode, string snailName)
		{
			return isPartUnlocked(partType, partCode, snailName) || isFree(partMode, partCode);
		}

		private static bool isFree(SelectedPartMode mode, int partCode)
		{
			// -1 means no body part was found for this mode and number, and such a part is never
			// free.
			int code = BodypartLoader.CodeFromBodyPart(mode, partCode);
			return code != -1 && BodypartLoader.DecodeFromCode(code).price == 0;
		}
	}
}
