/*
 * Draws splashLogo through OnGUI with an alpha that rises at fadeSpeed per second. It then holds
 * for waitTime seconds, or until any key when waitForInput is set, and fades back down. When done,
 * it sends finishedEventName to finishedEventTarget and destroys this component. It finishes at
 * once when enable is off, or in the editor unless enableInEditMode is set, and without
 * startAutomatically it stays paused until StartSplash.
 */
using UnityEngine;

/*
 * This fades in and out and then loads the given next screen.
 */
public class SplashScreen : MonoBehaviour
{
	public enum LogoPositioning {
		Centered,
		Stretched
	}

	public bool enable;
	public bool enableInEditMode;
	public int guiDepth;
	public float fadeSpeed = 0.3f;
	public Texture2D splashLogo;
	public float waitTime = 0.5f;
	public bool waitForInput;
	public bool startAutomatically = true;
	public GameObject finishedEventTarget;
	public string finishedEventName;
	public LogoPositioning logoPositioning = LogoPositioning.Centered;

	/// <summary>
	/// Update changes alpha and leaves FadeWaiting by time or input; OnGUI notices alpha passing 1
	/// or 0 and moves to waiting or finishes.
	/// </summary>
	enum FadeStatus {
		Paused,
		FadeIn,
		FadeWaiting,
		FadeOut,
		Finished
	}
	FadeStatus status = FadeStatus.FadeIn;
	float timeFadingInFinished;
	float alpha;
	Rect splashLogoPos = new Rect();

	void Start()
	{
		if ((Application.platform == RuntimePlatform.WindowsEditor
  	      || Application.platform == RuntimePlatform.OSXEditor) && !enableInEditMode
	      || !enable) {
			Finished();
		}

		if (startAutomatically) {
			status = FadeStatus.FadeIn;
		} else {
			status = FadeStatus.Paused;
		}

		// Centered places the texture at its pixel size around the screen centre, so a 256x128
		// logo on a 1024x768 screen sits at (384, 320). Stretched fills the whole screen.
		if (logoPositioning == LogoPositioning.Centered) {
			splashLogoPos.x = Screen.width * 0.5f - splashLogo.width * 0.5f;
			splashLogoPos.y = Screen.height * 0.5f - splashLogo.height * 0.5f;
			splashLogoPos.width = splashLogo.width;
			splashLogoPos.height = splashLogo.height;
		}
		else {
			splashLogoPos.x = 0;
			splashLogoPos.y = 0;
			splashLogoPos.width = Screen.width;
			splashLogoPos.height = Screen.height;
		}
	}

	public void StartSplash()
	{
		status = FadeStatus.FadeIn;
	}

	void Update()
	{
		switch (status) {
		case FadeStatus.FadeIn:
			// With fadeSpeed 0.3, alpha goes from 0 past 1 in about 3.3 seconds.
			alpha += fadeSpeed * Time.deltaTime;
			break;
		case FadeStatus.FadeWaiting:
			if ((!waitForInput && Time.time >= timeFadingInFinished + waitTime)
			    || (waitForInput && Input.anyKey)) {
				status = FadeStatus.FadeOut;
			}
			break;
		case FadeStatus.FadeOut:
			alpha += -fadeSpeed * Time.deltaTime;
			break;
		}
	}

	void OnGUI()
	{
		GUI.depth = guiDepth;
		if (splashLogo != null) {
			// alpha can overshoot 1 or drop below 0 between checks, so it is clamped for drawing.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
			GUI.DrawTexture(splashLogoPos, splashLogo);
			// Passing full opacity ends the fade-in: alpha is pinned to 1 and the wait is timed
			// from this moment.
			if (alpha > 1.0f) {
				status = FadeStatus.FadeWaiting;
				timeFadingInFinished = Time.time;
				alpha = 1.0f;
				if (status==FadeStatus.FadeOut)
					Finished();
			}
			if (status == FadeStatus.FadeOut && alpha <= 0.0f) {
				if (status == FadeStatus.FadeOut) {
					Finished();
				}
			}
		}
	}
	private void Finished()
	{
		if (finishedEventTarget != null) {
			finishedEventTarget.SendMessage(finishedEventName);
		}
		status = FadeStatus.Finished;
		Destroy(this);
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1F, 0F, 0F, 0.5f);
		Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
	}
}
