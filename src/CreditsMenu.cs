/*
 * Registers the credits camera and this menu with the scene's MenuHandler in Start, checks the
 * GameObject in under creditsScreenSceneId, then disables the camera.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour
{
	public Camera creditsMenuCamera;
	MenuHandler menuHandler;

	private MenuHandler Handler
	{
		get {
			if (menuHandler == null) {
				// Found by the GameObject name MenuHandler on first use and cached.
				menuHandler = GameObject.Find("MenuHandler").GetComponent<MenuHandler>();
			}
			return menuHandler;
		}
	}

	// Use this for initialization
	void Start()
	{
		Handler.creditsScreenCamera = creditsMenuCamera;
		Handler.creditsScreenMenu = this;
		Handler.CheckInScene(Handler.creditsScreenSceneId, gameObject);
		creditsMenuCamera.enabled = false;
	}

	// Used by MenuHandler to reset this Menu
	public void Initialize()
	{
	}
}
