/*
 * Registers the options screen with the scene's MenuHandler and binds the volume slider to the
 * stored music volume, saving every change made by dragging.
 */
using UnityEngine;
using AssemblyCSharp;

public class OptionsMenu : MonoBehaviour {

	public Camera optionsCamera;
	
	private MenuHandler menuHandler;
	
	public VolumeControl volumeControl;
	
	public BaseThreeStateButton creditsButton;
	
	// Use this for initialization
	void Start () {
		
		// If the MenuHandler object is missing or any step throws, the remaining steps are skipped
		// and only a message is printed.
		try{
			menuHandler = GameObject.Find("MenuHandler").GetComponent<MenuHandler>();
			
			menuHandler.optionsCamera = optionsCamera;
			
			menuHandler.optionsMenu = this;
			
			optionsCamera.enabled = false;
			
			// Prüfen ob tatsächlich auch das korrekte Skript angehängt ist
			// Sprich, das als GameObject gefunden wird, das richtige ist
			menuHandler.CheckInScene(menuHandler.optionsSceneId, gameObject);
			
			
			volumeControl.OnVolumeChanged += new VolumeControl.volumeChanged(volumeChanged);
		}catch(System.Exception){
			print("An error occured during search for MenuHandler!");
		}
	}
	
	public void Initialize()
	{
		creditsButton.clicked += new BaseThreeStateButton.Clicked(creditsButtonClicked);
		
		// The stored volume is a 0 to 1 fraction, so 0.75 becomes slider position 75.
		volumeControl.SetVolume((int)(DBObj.OtherOptions.getInstance().MusicVolume * 100));
	}
	
	void volumeChanged(VolumeControl sender)
	{
		DBObj.OtherOptions options = DBObj.OtherOptions.getInstance();
		// Converts back: percent 75 is saved as 0.75.
		options.MusicVolume = sender.percent / 100f;
		options.save();
	}
	
	void creditsButtonClicked(BaseThreeStateButton b)
	{
		menuHandler.LoadScene(menuHandler.creditsScreenSceneId);
	}
}
