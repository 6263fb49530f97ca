/*
 * Holds an achievement's name, its stored completed flag and its conditions. Each condition names
 * a statistic, an integer value and an operator. Achievements builds these objects from stored
 * records and writes them back.
 */
using System.Collections.Generic;

namespace AssemblyCSharp.Game
{
	/// <summary>An achievement completed when its statistic conditions hold.</summary>
	public class LegacyAchievement
	{
		internal readonly string Name;
		internal readonly bool Completed;
		internal readonly List<AchievementItem> Items = new List<AchievementItem>();

		public LegacyAchievement(string name, bool completed)
		{
			Name = name;
			Completed = completed;
		}

		public void addAchievementItem(AchievementItem item)
		{
			Items.Add(item);
		}
	}

	/// <summary>A condition: the statistic compared with the value.</summary>
	public class AchievementItem
	{
		internal readonly string StatisticName;
		internal readonly int Value;
		internal readonly AchievementOperator Operator;

		public AchievementItem(string statisticName, int value, AchievementOperator op)
		{
			StatisticName = statisticName;
			Value = value;
			Operator = op;
		}
	}

	public enum AchievementOperator
	{
		/// <summary>
		/// EQUALS is the only operator; Achievements stores it by this name.
		/// </summary>
		EQUALS
	}
}
