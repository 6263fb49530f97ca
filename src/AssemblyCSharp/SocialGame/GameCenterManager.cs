using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace AssemblyCSharp.SocialGame
{
	using Debug = UnityEngine.Debug;
	/// <summary>
	/// Wraps Unity's Social API for Game Center sign-in, achievements and leaderboards, and caches
	/// the last loaded achievements and descriptions. Use Instance so every caller shares one
	/// cache.
	/// </summary>
	public class GameCenterManager : ISocialGame {

		// Authentication / Achievments Class
		private static GameCenterManager instance;
		private IAchievement[] achies;
		private IAchievementDescription[] descs;

		// process authentication callback method declaration
		private static Action<bool> cp;



		public GameCenterManager() {

		}

		public static GameCenterManager Instance
		{
			get{
				if ( instance == null )
				{
					instance = new GameCenterManager();
				}

				return instance;

			}
		}

		/*
		 * Checks if user is authenticated for game center
		 */
		public bool IsUserAuthenticated {
			get {
				if ( Social.localUser.authenticated )
					return true;
				else
					return false;
			}
		}

		public IAchievement[] Achievements {
			get {
				return achies;
			}
			set {
				achies = value;
			}
		}

		public IAchievementDescription[] AchievementDescriptions {
			get {
				return descs;
			}
			set {
				descs = value;
			}
		}

		/// <summary>
		/// Authenticate Game Center User
		/// </summary>
		public void AuthenticateUser() {
			// Sign-in is only attempted on the iOS player and only when not already signed in.
			// Elsewhere this does nothing.
			if ( Application.platform == RuntimePlatform.IPhonePlayer &&
				IsUserAuthenticated == false)
			{

				// authenticate user
				Social.localUser.Authenticate (ProcessAuthentication);
			}
		}

		/*
		 * Callback for success or failure
		 */
		void ProcessAuthentication (bool success) {

			if (success == true) {
				Debug.Log ("Authenticated, checking achievements");

				// Load any data
				LoadAchievements ();

				// The banner is turned on only after a successful sign-in. Achievements load
				// asynchronously, so Achievements can still be null when this returns.
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner ( true);

			} else {
				Debug.Log ("Failed to authenticate");
			}
		}

		/// <summary>
		/// Request gamecenter achievements when authenticated
		/// </summary>
		public void LoadAchievements () {
			Social.LoadAchievements (ProcessLoadedAchievements);
		}

		/// <summary>
		/// Callback for loading gamecenter achievements
		/// </summary>
		void ProcessLoadedAchievements (IAchievement[] achievements) {
			// The cache is cleared first, so an empty result leaves Achievements null rather than
			// keeping the previous list.
			if (Achievements != null) {
				Achievements = null;
			}
			if (achievements.Length == 0) {
				Debug.Log ("Error: no achievements found");
			} else {
				Debug.Log ("Got " + achievements.Length + " achievements");
				Achievements = achievements;
			}

		}

		/// <summary>
		/// Request gamecenter achievement descriptions when authenticated
		/// </summary>
		public void LoadAchievementDescriptions () {
			Social.LoadAchievementDescriptions (ProcessLoadAchievementDescriptions);
		}

		/// <summary>
		/// Callback for loading gamecenter achievement descriptions
		/// </summary>
		void ProcessLoadAchievementDescriptions (
			IAchievementDescription[] descriptions) {
			// An empty result keeps the previously stored descriptions, unlike the achievements
			// callback, which clears its cache first.
			if (descriptions.Length > 0) {
				// Show all descriptions in the console for debugging
				Debug.Log("Got " + descriptions.Length.ToString() +
					" achievement descriptions");
				string temp = "Achievement Descriptions:\n";
				foreach (IAchievementDescription item in descriptions)
				{
					temp += String.Format("\t{0} {1} {2}\n",
						item.id, item.title, item.unachievedDescription);
				}
				Debug.Log(temp);
				AchievementDescriptions = descriptions;
			} else {
				Debug.Log("Failed to load achievement descriptions");
			}
		}

		/// <summary>
		/// Report achievement progress. First check for achievments, then
		/// report progress if not yet obtained.
		/// </summary>
		public bool ReportAchievementProgress (string achievementID, float
			progressCompleted) {

			// Only execute if user is authenticated
			if (IsUserAuthenticated == true) {
				// check if user already has achievement progress
				IAchievement achievement = GetAchievement (achievementID);

				// if achievement returned, then exists
				if (achievement != null)
					progressCompleted = (float)achievement.percentCompleted + progressCompleted;

				// not yet achieved
				if (!IsAchievementComplete (achievementID)) {
					// progressCompleted is an increment added to the cached percentage, e.g. a
					// cached 40.0 plus 25.0 reports 65.0. Completeness is read from the cache, so
					// before any load nothing counts as complete and nothing is added.
					bool success = false;

					// Send progress to GameCenter
					Social.ReportProgress (achievementID, (double)progressCompleted, (bool result) => {

						// Reloading after success means the next call adds to the updated
						// percentCompleted instead of the old one.
						if (result == true) {
							success = true;
							// After a successful report, reload the achievements
							LoadAchievements ();
							Debug.Log ("Successfully reported progress");
						} else {
							success = false;
							Debug.Log ("Failed to report progress");
						}
					});

					return success;
				} else {
					// Already done for achievement
					return true;
				}

			}
			else
				Debug.Log ("ERROR: GameCenter user not authenticated");

			return false;
		}

		// Shows achievement UI
		public void ShowAchievementUI () {

			// Only execute if user is authenticated
			if (IsUserAuthenticated == true) {
				Social.ShowAchievementsUI ();
			}
		}

		/*
		 * Find and return achievement by achievement ID
		 */
		public IAchievement GetAchievement (string achievementID) {
			// Returns null both when nothing is loaded yet and when the id is not in the cache.
			if (Achievements != null) {
				foreach (IAchievement achievement in Achievements) {
					if (achievement.id == achievementID)
						return achievement;
				}
			}

			return null;

		}

		/*
		 * Find achievement by achievement id and returns complete status
		 */
		public bool IsAchievementComplete (string achievementID) {

			if (Achievements != null) {
				foreach (IAchievement achievement in Achievements) {
					// A partly progressed entry with the same id still returns false.
					if (achievement.id == achievementID && achievement.completed == true) {
						return true;
					}
				}
			}
			return false;
		}

		/*
		 * Resets all achievement progressed
		 */
		public void ResetAchievements () {
			GameCenterPlatform.ResetAllAchievements (ProcessResetAchievements);
		}

		/*
		 * Done resetting, then reload in case there is UI to show
		 */
		void ProcessResetAchievements (bool status) {

			if (status == true) {
				// The cache is dropped so lookups see nothing until the reload callback stores
				// fresh data.
				if (Achievements != null) {
					Achievements = null;
				}

				// Reload achievements
				LoadAchievements ();
				Debug.Log ("Achievements successfully resetted!");
			} else
				Debug.Log ("Achievements reset failure!");
		}

		/*
		 * Report scores to GameCenter
		 */
		public void ReportScore (long score, string leaderBoardID) {

			// When not signed in, the score is dropped without a log entry. Results are only
			// logged and never returned.
			if (IsUserAuthenticated == true)
			{
				Debug.Log ("Reporting score " + score + " on leaderboard " + leaderBoardID);
				Social.ReportScore (score, leaderBoardID, success =>  {
					Debug.Log( success ? "Reported score successfully" : "Failed to report score");
				});
			}
		}

		/*
		 * Show default leaderboard UI
		 */
		public void ShowLeaderBoardUI () {

			if (IsUserAuthenticated == true) {
				Social.ShowLeaderboardUI ();
			}
		}
	}



}
