/*
 * Links a press-animated pump button to the local player. Pressing moves the moving object to
 * endPosition, releasing pumps the player and moves it back, and each frame the pump meter eases
 * toward the player's pumped value divided by the maximum.
 */
using UnityEngine;

public class PumpButton : MonoBehaviour {
	public InitGame2 initGame;
			
	public ProgressBarBehaviour pumpMeter;
	public GameObject moving;
	public Vector3 startPosition;
	public Vector3 endPosition;
		
	public float pumpMeterSmoothingfactor = 2;
	
	private int playerID;
	private AssemblyCSharp.Game.Player myPlayer;
	
	private float pumpScale = 0;
		
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Looks the player up once, from the ViewPlayer object numbered by fieldOfPlayerFromMenu.
		// A race started from the menu waits until RandomPlayerSet is true.
		if (myPlayer == null) {
			if (InitGame2.raceStartMode == RACE_START_MODE.FROM_MENU) {
				if (initGame.RandomPlayerSet) {
					playerID = initGame.fieldOfPlayerFromMenu;
					GameObject viewPlayer = GameObject.Find("ViewPlayer" + playerID.ToString());
					ViewPlayerSkirmish viewPlayerSkirmish = viewPlayer.GetComponent<ViewPlayerSkirmish>();
					myPlayer = viewPlayerSkirmish.Player;
				} else {
					return;
				}
			} else {
				playerID = initGame.fieldOfPlayerFromMenu;
				myPlayer = GameObject.Find("ViewPlayer" + playerID.ToString()).GetComponent<ViewPlayerSkirmish>().Player;
			}
		}
		
		if (myPlayer != null) {
			// Each frame moves the scale by factor times deltaTime of the remaining gap. For
			// example, with target 0.5, scale 0, factor 2 and deltaTime 0.02, the scale grows by
			// 0.02.
			pumpScale += (myPlayer.PumpedValue / initGame.pumpMaximumValue - pumpScale) * pumpMeterSmoothingfactor * Time.deltaTime;
			pumpMeter.scale = pumpScale;
		}
	}
	
	public void mouseup() {
		
		if (myPlayer != null) {
			myPlayer.Pump();
			if (initGame.timeToRace > 0) {
				myPlayer.ResetPumpTime();
			}
		}
		moving.transform.localPosition = startPosition;
	}
	public void mousedown() {
		moving.transform.localPosition = endPosition;
	}
	
	private void OnMouseDown()
	{
		mousedown();
	}
	
	private void OnMouseUp()
	{
		mouseup();
	}
}
