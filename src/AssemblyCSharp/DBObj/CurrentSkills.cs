using System.Collections.Generic;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The skills a snail has equipped, in slot order.</summary>
	public class CurrentSkills
	{
		private const string KEY = "CurrentSkills";

		public string Name;
		public List<int> ActualSkills;

		public CurrentSkills()
		{
			Name = null;
			ActualSkills = new List<int>();
		}

		public void save()
		{
			string[] codes = ActualSkills.ConvertAll(c => c.ToString()).ToArray();
			DBRecords.Upsert(KEY, new string[] { Name, string.Join(",", codes) }, 1);
		}

		/// <summary>The snail's owned skills for its equipped codes, in slot order; codes it does not own are skipped.</summary>
		public static List<Skills> load(string snailName)
		{
			List<Skills> result = new List<Skills>();
			List<Skills> owned = Skills.loadAllSnailSkills(snailName);
			foreach (string[] r in DBRecords.Load(KEY)) {
				if (r[0] != snailName || r.Length < 2) continue;
				foreach (string code in r[1].Split(',')) {
					if (code.Length == 0) continue;
					Skills skill = owned.Find(s => s.SkillCode == int.Parse(code));
					if (skill != null) result.Add(skill);
				}
			}
			return result;
		}

		public static void resetSkills()
		{
			DBRecords.Delete(KEY);
		}
	}
}
