using UnityEngine;

/// <summary>
/// Starts a race level: draws the human's field when the race comes from the menu, builds the race,
/// and starts it once the pumping time has run out (unless a boss cut scene waits for its touch).
/// </summary>
public class InitGame2 : MonoBehaviour
{
	public static RACE_START_MODE raceStartMode = RACE_START_MODE.DEBUG;

	public bool RandomPlayerSet;
	public int fieldOfPlayerFromMenu = 1;
	public float pumpMaximumValue = 100;
	public float timeToRace = 10;
	public int playerCount = 2;

	private RaceController rc;
	private bool started;

	void Start()
	{
		rc = GetComponent<RaceController>() ?? gameObject.AddComponent<RaceController>();
		if (raceStartMode == RACE_START_MODE.FROM_MENU) {
			fieldOfPlayerFromMenu = Random.Range(1, playerCount + 1);
		}
		rc.Initialize();
		RandomPlayerSet = raceStartMode == RACE_START_MODE.FROM_MENU;
		MenuHandler menuHandler = MenuHandler.GetInstance();
		if (menuHandler != null && (menuHandler.LoadedScene == menuHandler.protoLevelSceneId || menuHandler.LoadedScene == menuHandler.tutorialSceneId)) {
			menuHandler.CheckInScene(menuHandler.LoadedScene, transform.root.gameObject);
		}
	}

	void Update()
	{
		if (timeToRace > 0) {
			timeToRace -= Time.deltaTime;
		}
		if (timeToRace <= 0 && !started) {
			started = true;
			if (!rc.PlayingBossCutScene) rc.startGame();
		}
	}
}
