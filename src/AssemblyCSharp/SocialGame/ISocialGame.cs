/*
 * Declares a social platform's sign-in, achievement loading and progress reporting, score posting
 * by leaderboard ID, and its achievement and leaderboard screens.
 */
using UnityEngine.SocialPlatforms;

namespace AssemblyCSharp.SocialGame
{
	public interface ISocialGame
	{
		bool IsUserAuthenticated { get; }
		IAchievementDescription[] AchievementDescriptions { get; }
		void AuthenticateUser();
		void LoadAchievementDescriptions();
		bool ReportAchievementProgress(string achievementID, float progressCompleted);
		void ShowAchievementUI();
		void ReportScore(long score, string leaderBoardID);
		void ShowLeaderBoardUI();
	}
}
