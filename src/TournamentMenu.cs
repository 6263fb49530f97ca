/*
 * Sets up the tournament buttons once, on the first Update after MenuHandler reports the
 * tournament scene as loaded. It compares saved progress from RacesDB with the race list that
 * TournamentControl parses. A click stores the chosen tournament number in TournamentControl, then
 * loads the race menu scene.
 */
using UnityEngine;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;

/// <summary>
/// The tournament choice: the first tournament is open, and each next one once every race of the
/// one before is completed. A click opens the race menu of that tournament.
/// </summary>
public class TournamentMenu : MonoBehaviour
{
	public bool isInitialized;

	[SerializeField]
	private Camera tournamentCamera;
	[SerializeField]
	private BaseThreeStateButton[] tournamentButtons;

	void Start()
	{
		MenuHandler menuHandler = MenuHandler.GetInstance();
		menuHandler.tournamentMenu = this;
		if (tournamentCamera != null) tournamentCamera.enabled = false;
		menuHandler.CheckInScene(menuHandler.tournamentMenuSceneId, transform.root.gameObject);
	}

	void Update()
	{
		MenuHandler menuHandler = MenuHandler.GetInstance();
		if (isInitialized || menuHandler.LoadedScene != menuHandler.tournamentMenuSceneId) return;
		RacesDB races = RacesDB.getInstance();
		races.load();
		MenuPlayer player = MenuPlayer.getMenuPlayerInstance();
		for (int i = 0; i < tournamentButtons.Length; i++) {
			// Unsubscribing first keeps one handler per button if this setup runs again.
			tournamentButtons[i].clicked -= tournamentClicked;
			tournamentButtons[i].clicked += tournamentClicked;
			// Button i stands for tournament i+1, so allCompleted(races, i) checks the tournament
			// before it: button index 1 opens once every race of tournament 1 is completed.
			bool open = i == 0 || (player != null && player.unlockAllLevels) || allCompleted(races, i);
			tournamentButtons[i].ButtonState = open ? ButtonState.Enabled : ButtonState.Disabled;
		}
		isInitialized = true;
	}

	private static bool allCompleted(RacesDB races, int tournament)
	{
		TournamentInfo reference;
		TournamentInfo saved;
		// A tournament missing from either source counts as not completed; saved races that are
		// not in the resource are not checked.
		if (!TournamentControl.getInstance().Tournaments.TryGetValue(tournament, out reference) || !races.Tournaments.TryGetValue(tournament, out saved)) return false;
		foreach (int race in reference.Races.Keys) {
			RaceInfo r;
			if (!saved.Races.TryGetValue(race, out r) || !r.IsCompleted) return false;
		}
		return true;
	}

	private void tournamentClicked(BaseThreeStateButton button)
	{
		TournamentControl.getInstance().SelectedTournament = System.Array.IndexOf(tournamentButtons, button) + 1;
		MenuHandler.GetInstance().LoadScene(MenuHandler.GetInstance().raceMenuSceneId);
	}
}
