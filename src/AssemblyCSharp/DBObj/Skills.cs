using System.Collections.Generic;

namespace AssemblyCSharp.DBObj
{
	/// <summary>
	/// A skill a snail owns, one record per snail and code. SkillCharge -1 is a levelled, permanent
	/// skill; otherwise it is the number of uses left.
	/// </summary>
	public class Skills
	{
		private const string KEY = "Skills";

		public string Name;
		public int SkillCode;
		public int SkillLevel;
		public int SkillCharge;

		public Skills(string snailName, int skillCode, int skillLevel, int skillCharge)
		{
			Name = snailName;
			SkillCode = skillCode;
			SkillLevel = skillLevel;
			SkillCharge = skillCharge;
		}

		public static List<Skills> loadAllSkills()
		{
			List<Skills> skills = new List<Skills>();
			foreach (string[] r in DBRecords.Load(KEY)) {
				skills.Add(new Skills(r[0], int.Parse(r[1]), int.Parse(r[2]), int.Parse(r[3])));
			}
			return skills;
		}

		public static List<Skills> loadAllSnailSkills(string snailName)
		{
			return loadAllSkills().FindAll(s => s.Name == snailName);
		}

		/// <summary>Saves the record; an existing record of the same snail and code is replaced only when replace is true.</summary>
		public void save(bool replace)
		{
			string[] record = new string[] { Name, SkillCode.ToString(), SkillLevel.ToString(), SkillCharge.ToString() };
			List<string[]> records = DBRecords.Load(KEY);
			int index = records.FindIndex(r => DBRecords.Matches(r, record, 2));
			if (index < 0) {
				records.Add(record);
			} else if (replace) {
				records[index] = record;
			}
			DBRecords.Save(KEY, records);
		}

		public static void resetSkills()
		{
			DBRecords.Delete(KEY);
		}
	}
}
