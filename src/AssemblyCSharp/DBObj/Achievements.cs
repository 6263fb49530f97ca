/*
 * Loads the stored achievements as LegacyAchievement objects with their conditions, and rewrites
 * the whole list whenever one is added. Each record holds the name, a completed flag of "1" or
 * "0", and an optional field of conditions joined by ';', each written as
 * statistic:value:operator.
 */
using System.Collections.Generic;
using AssemblyCSharp.Game;

namespace AssemblyCSharp.DBObj
{
	/// <summary>The stored achievements: name, completed flag and the statistic conditions.</summary>
	public class Achievements
	{
		private const string KEY = "Achievements";
		private readonly List<LegacyAchievement> achievements = new List<LegacyAchievement>();

		public Achievements()
		{
			foreach (string[] r in DBRecords.Load(KEY)) {
				LegacyAchievement a = new LegacyAchievement(r[0], r[1] == "1");
				if (r.Length > 2) {
					foreach (string item in r[2].Split(';')) {
						string[] p = item.Split(':');
						// A condition without exactly three parts is skipped; a value that is not
						// an integer, or an unknown operator name, throws.
						if (p.Length == 3) a.addAchievementItem(new AchievementItem(p[0], int.Parse(p[1]), (AchievementOperator)System.Enum.Parse(typeof(AchievementOperator), p[2])));
					}
				}
				achievements.Add(a);
			}
		}

		public void addAchievement(LegacyAchievement achievement)
		{
			// Removing by name first keeps the names unique, so adding an achievement again
			// replaces the stored one.
			achievements.RemoveAll(a => a.Name == achievement.Name);
			achievements.Add(achievement);
			List<string[]> records = new List<string[]>();
			foreach (LegacyAchievement a in achievements) {
				List<string> items = a.Items.ConvertAll(i => i.StatisticName + ":" + i.Value + ":" + i.Operator);
				records.Add(new string[] { a.Name, a.Completed ? "1" : "0", string.Join(";", items.ToArray()) });
			}
			DBRecords.Save(KEY, records);
		}

		public static void resetAchievements()
		{
			DBRecords.Delete(KEY);
		}
	}
}
