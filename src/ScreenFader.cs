/*
 * A Fader object, created on first use and kept across scene loads, draws the whole screen black
 * at its alpha and moves alpha toward the target at a constant speed.
 */
using UnityEngine;

/// <summary>Fades the whole screen to black (alpha 1) or back (alpha 0) over the given seconds.</summary>
public static class ScreenFader
{
	private static Fader fader;

	public static void FadeTo(float alpha, int seconds)
	{
		if (fader == null) {
			GameObject go = new GameObject("ScreenFader");
			Object.DontDestroyOnLoad(go);
			fader = go.AddComponent<Fader>();
		}
		fader.target = alpha;
		// The speed covers the remaining distance in the given seconds: alpha 1 to 0 over 1 second
		// gives 1 per second. Zero or negative seconds jump at once.
		fader.speed = seconds <= 0 ? float.MaxValue : Mathf.Abs(alpha - fader.alpha) / seconds;
	}

	private class Fader : MonoBehaviour
	{
		public float alpha;
		public float target;
		public float speed;
		private Texture2D black = new Texture2D(1, 1);

		void Update()
		{
			alpha = Mathf.MoveTowards(alpha, target, speed * Time.deltaTime);
		}

		void OnGUI()
		{
			if (alpha <= 0) return;
			GUI.depth = -1000;
			GUI.color = new Color(0, 0, 0, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
		}
	}
}
