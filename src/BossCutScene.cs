/*
 * Ends the boss cut scene the first time the linked skill button is released: it starts the race
 * through the global race controller, clears the cut-scene flag, then destroys this object.
 */
using UnityEngine;

public class BossCutScene : MonoBehaviour {

	public RaceSkillButton		mytouch;
	public Camera				myCamera;
	
	private bool alreadyHandled = false;
	
	void HandleMytouch (string name) {
		
		if ( alreadyHandled ) 
			return;
		
		// Set before any other step, so a second release never starts the race again.
		alreadyHandled = true;
		
		RaceController.getGlobalReference().startGame();
		RaceController.getGlobalReference().PlayingBossCutScene = false;
		Destroy ( gameObject ) ;
	}

    void OnEnable () {
        mytouch.mouseRaceUp += new RaceSkillButton.mouseUpRace(HandleMytouch);
    }
 
    void OnDisable () {
        mytouch.mouseRaceUp -= new RaceSkillButton.mouseUpRace(HandleMytouch);
    }
	
	

}
