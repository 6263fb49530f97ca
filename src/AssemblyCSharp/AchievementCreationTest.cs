/*
 * Adds one legacy achievement named "test1" to the given Achievements, with a single item
 * comparing number_of_races_finished to 1 using EQUALS.
 */
using AssemblyCSharp.Game;
using AssemblyCSharp.DBObj;

namespace AssemblyCSharp
{
	public class AchievementCreationTest
	{
		public AchievementCreationTest()
		{
		}

		public void fill(Achievements a)
		{
			LegacyAchievement c = new LegacyAchievement("test1", false);
			c.addAchievementItem(new AchievementItem("number_of_races_finished", 1, AchievementOperator.EQUALS));
			a.addAchievement(c);
		}
	}
}
