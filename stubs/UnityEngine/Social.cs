// Stand-in for Unity 4's Social API and the Game Center platform: no sign-in service is here, so the
// local user is never authenticated, every report calls back false, loads call back empty, and the
// UI calls only log.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
		void ReportProgress(Action<bool> callback);
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		string unachievedDescription { get; }
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { Debug.Log("Social: no sign-in service"); callback?.Invoke(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { Debug.Log("GameCenter: completion banner " + value); }
		/// <summary>
		/// Calls back false and leaves everything as it is; Unity's GameCenterPlatform resets the
		/// player's Game Center achievements and calls back true when that succeeds.
		/// </summary>
		public static void ResetAllAchievements(Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		private static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
		public static void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI"); }
	}
}
