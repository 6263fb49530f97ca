/*
 * Drives end-of-race effects from the GUIInterface events on the same object. endGame plays every
 * listed animation and turns on every emitter, pause and continue freeze and resume them,
 * setMyPosition moves the object, and exit detaches the handlers and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndController : MonoBehaviour {
	
	
	public List<Animation>			anims;
	public List<ParticleEmitter>		particles;
	
	private GUIInterface			myInterface;

	// Use this for initialization
	void Awake () {
		
		// GUIInterface must be on this same object before Awake runs the subscriptions.
		myInterface = gameObject.GetComponent< GUIInterface >(); 
		myInterface.myPauseGame += new GUIInterface.PauseGame( pauseGame );
		myInterface.myContinueGame += new GUIInterface.ContinueGame( continueGame );
		myInterface.myEndGame += new GUIInterface.EndGame( endGame );
		myInterface.myExit += new GUIInterface.Exit( exit );
		myInterface.mySetEndGameData += new GUIInterface.SetEndGameData( setMyPosition ); 
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Bound to mySetEndGameData, so the GUI places the effects.
	/// </summary>
	public void setMyPosition ( Vector3 pos ) {
		gameObject.transform.position = pos;	
	}
	
	public void endGame () {
	
		
		if ( anims != null ) {
			foreach ( Animation anim in anims ) {
				anim.animation.Play(); 
			}
		}
		
		if ( particles != null ) {
			foreach ( ParticleEmitter emitter in particles ) {
				emitter.emit = true; 
			}
		}
	}	
	
	public void pauseGame () {
		if ( anims != null ) {
			foreach ( Animation anim in anims ) {
				// Turning off the Animation component pauses playback where it is, and
				// continueGame resumes from there.
				anim.animation.enabled = false;
			}
		}
		
		if ( particles != null ) {
			foreach ( ParticleEmitter emitter in particles ) {
				emitter.emit = false; 
			}
		}
	}
	
	public void continueGame () {
		if ( anims != null ) {
			foreach ( Animation anim in anims ) {
				anim.animation.enabled = true;
			}
		}
		
		if ( particles != null ) {
			foreach ( ParticleEmitter emitter in particles ) {
				emitter.emit = true; 
			}
		}		
	}
	
	public void exit () {
		// Unsubscribing before Destroy stops GUIInterface events from reaching a destroyed object.
		myInterface.myPauseGame -= new GUIInterface.PauseGame( pauseGame );
		myInterface.myContinueGame -= new GUIInterface.ContinueGame( continueGame );
		myInterface.myEndGame -= new GUIInterface.EndGame( endGame );
		myInterface.myExit -= new GUIInterface.Exit( exit );
		myInterface.mySetEndGameData -= new GUIInterface.SetEndGameData( setMyPosition );
		myInterface.mySetEndGameData -= new GUIInterface.SetEndGameData( setMyPosition );
		
		GameObject.Destroy (gameObject);
	}
}
