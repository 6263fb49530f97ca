/*
 * Saves each snail as a DBRecords record keyed by name. The record holds experience, unused
 * attribute and skill points, and the comma-joined part codes, while attributes are stored
 * separately through Attributes. Another PlayerPrefs key names the current snail. loadCurrentSnail
 * falls back to the first saved snail, or creates and saves a default one. deleteSnail clears the
 * current name when it matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp.DBObj
{
	/// <summary>
	/// A saved snail: PartCodes holds the head/body [0], body [1], shell [2], adornment [3] and boost
	/// tier [4]. Name keys its attributes, skills, current skills and skins.
	/// </summary>
	public class Snails
	{
		private const string KEY = "Snails";
		private const string CURRENT_KEY = "CurrentSnail";

		public string Name;
		public int ExperiencePoints;
		public int UnUsedAttributePoints;
		public int UnUsedSkillPoints;
		public int[] PartCodes = new int[5];
		public Attributes SnailAttributes = new Attributes();

		public static List<Snails> loadAllSnails()
		{
			List<Snails> snails = new List<Snails>();
			foreach (string[] r in DBRecords.Load(KEY)) {
				Snails s = new Snails();
				s.Name = r[0];
				s.ExperiencePoints = int.Parse(r[1]);
				s.UnUsedAttributePoints = int.Parse(r[2]);
				s.UnUsedSkillPoints = int.Parse(r[3]);
				string[] codes = r[4].Split(',');
				// Reading stops at the shorter of the saved codes and the five slots. A record
				// with three codes leaves slots 3 and 4 at 0, and extra codes are ignored.
				for (int i = 0; i < codes.Length && i < s.PartCodes.Length; i++) {
					s.PartCodes[i] = int.Parse(codes[i]);
				}
				s.SnailAttributes = Attributes.loadAttributes(s.Name);
				snails.Add(s);
			}
			return snails;
		}

		/// <summary>
		/// The snail named current, else the first saved one, else (first run) the default snail,
		/// which is saved. Always a fresh object.
		/// </summary>
		public static Snails loadCurrentSnail()
		{
			List<Snails> snails = loadAllSnails();
			string current = PlayerPrefs.GetString(CURRENT_KEY, "");
			foreach (Snails s in snails) {
				if (s.Name == current) return s;
			}
			if (snails.Count > 0) {
				// When the stored current name matches no saved snail, or none is stored, the
				// first snail becomes current.
				setCurrent(snails[0].Name);
				return snails[0];
			}
			Snails snail = new Snails();
			snail.Name = "Snail";
			snail.PartCodes = new int[] { 1, 1, 1, 0, 0 };
			snail.SnailAttributes = new Attributes();
			// Saving writes the default's record and its 1/1/1 attributes, so the next call finds
			// it by name.
			snail.SaveMeFull();
			setCurrent(snail.Name);
			return snail;
		}

		private static void setCurrent(string name)
		{
			PlayerPrefs.SetString(CURRENT_KEY, name);
			PlayerPrefs.Save();
		}

		public static void deleteSnail(string name)
		{
			DBRecords.RemoveByName(KEY, name);
			DBRecords.RemoveByName(Attributes.KEY, name);
			if (PlayerPrefs.GetString(CURRENT_KEY, "") == name) {
				DBRecords.Delete(CURRENT_KEY);
			}
		}

		public static void resetSnails()
		{
			DBRecords.Delete(KEY);
			DBRecords.Delete(CURRENT_KEY);
		}

		public void SaveMeFull()
		{
			string[] codes = new string[PartCodes.Length];
			for (int i = 0; i < codes.Length; i++) {
				codes[i] = PartCodes[i].ToString();
			}
			DBRecords.Upsert(KEY, new string[] { Name, ExperiencePoints.ToString(), UnUsedAttributePoints.ToString(), UnUsedSkillPoints.ToString(), string.Join(",", codes) }, 1);
			SnailAttributes.Save(Name);
			// A saved snail becomes current only when no current name is stored yet; later saves
			// leave the choice alone.
			if (!PlayerPrefs.HasKey(CURRENT_KEY)) {
				setCurrent(Name);
			}
		}
	}
}
