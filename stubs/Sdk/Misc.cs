// Stand-ins for Chartboost (no ad is ever open), PlayHaven (a content requester with no members)
// and the AndroidNativeUtils helper (display density 1).
using UnityEngine;

namespace Chartboost
{
	public class CBBinding
	{
		public static void init() { Debug.Log("Chartboost: init"); }
		public static void showInterstitial(string location) { Debug.Log("Chartboost: showInterstitial " + location); }
		public static bool onBackPressed() { return false; }
	}
}

namespace PlayHaven
{
	public class PlayHavenContentRequester : MonoBehaviour { }
}

namespace Common
{
	public static class AndroidNativeUtils
	{
		public static class DisplayMetrics
		{
			public static float Density { get { return 1; } }
		}
	}
}
