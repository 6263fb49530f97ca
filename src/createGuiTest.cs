/*
 * Inspector harness for RaceController: Start adds the component, and each ticked flag makes the
 * next Update call one controller method and clear itself. Flags are handled in a fixed order, so
 * ticking createTheGame and startTheGame together calls startGame before Initialize.
 */
using UnityEngine;

public class createGuiTest : MonoBehaviour {

	public bool createTheGame;
	public bool startTheGame;
	public bool pauseTheGame;
	public bool continueTheGame;
	public bool exitTheGame;


	// Use this for initialization
	void Start () 
	{
		gameObject.AddComponent<RaceController>();
	}
	
	// Update is called once per frame
	void Update () {
		if(startTheGame)
		{
			gameObject.GetComponent<RaceController>().startGame();
			startTheGame = false;
		}
		
		if(pauseTheGame)
		{
			gameObject.GetComponent<RaceController>().pauseGame();
			pauseTheGame = false;
		}
		
		if(continueTheGame)
		{
			gameObject.GetComponent<RaceController>().continueGame();
			continueTheGame = false;
		}
		
		if(exitTheGame)
		{
			gameObject.GetComponent<RaceController>().exit();
			exitTheGame = false;
		}

		if(createTheGame)
		{
			gameObject.GetComponent<RaceController>().Initialize();
			createTheGame = false;
		}
		
	}
}
