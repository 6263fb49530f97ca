/*
 * Shows a loading screen by making myCamera the TouchHandler camera, and polls GetProgressFunction
 * each frame while enabled, setting Ready once progress reaches 1. Activate resets Ready and
 * stores the scenes; Deactivate clears them and the success callback and turns the component off,
 * which stops the polling.
 */
using UnityEngine;

public class LoadScreenBehaviour : MonoBehaviour
{
	protected int[] scenes;
	protected bool ready;
	
	public Camera myCamera;
	
	public MenuHandler menuHandler;
	
	public delegate float GetProgress(int[] scenes);
	public GetProgress GetProgressFunction;
	
	public delegate void LoadSuccess(LoadScreenBehaviour ls);
	public LoadSuccess LoadSuccessFunction;
	
	public bool Ready
	{
		get {
			return ready;
		}
	}
	
	public virtual void Activate(int[] scenes, bool show)
	{
		ready = false;
		enabled = true;
		this.scenes = scenes;
		if (show) {			
			//DEACTIVATE CURRENT ACTIVE CAMERA AND PLAYER
			if (TouchHandler.CurrentCamera != null) {
				// Turning the previous camera's listener off leaves myCamera's listener as the
				// active one; myCamera must carry an AudioListener.
				if (TouchHandler.CurrentCamera.gameObject.GetComponent<AudioListener>() != null)
					TouchHandler.CurrentCamera.gameObject.GetComponent<AudioListener>().enabled = false;
				TouchHandler.CurrentCamera.enabled = false;
			}
			
			//ACTIVATE CAMERA AND PLAYER
			TouchHandler.CurrentCamera = myCamera;
			myCamera.gameObject.GetComponent<AudioListener>().enabled = true;
			myCamera.enabled = true;
		}
	}
	
	public virtual void Deactivate(bool cameraDeactivate)
	{
		LoadSuccessFunction = null;
		enabled = false;
		scenes = null;
		
		//DEACTIVATE CAMERA & PLAYER
		if (TouchHandler.CurrentCamera != null && cameraDeactivate) {
			TouchHandler.CurrentCamera.gameObject.GetComponent<AudioListener>().enabled = false;
			TouchHandler.CurrentCamera.enabled = false;
		}
		
		//Always disable camera & audio listerner
		myCamera.gameObject.GetComponent<AudioListener>().enabled = false;
		myCamera.enabled = false;
	}
	
	protected virtual void Update()
	{
		if (GetProgressFunction == null) {
			return;
		}
		
		// Once set, Ready stays true until the next Activate.
		if (GetProgressFunction(scenes) >= 1) {
			ready = true;
		}
	}
}
