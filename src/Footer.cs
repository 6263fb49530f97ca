using UnityEngine;
using AssemblyCSharp.DBObj;

/// <summary>The race menu's footer: the stars won in the selected tournament out of all it offers.</summary>
public class Footer : MonoBehaviour
{
	[SerializeField]
	private TLabel label;

	public void Refresh()
	{
		int tournament = TournamentControl.getInstance().SelectedTournament;
		int stars = 0;
		TournamentInfo saved;
		if (RacesDB.getInstance().load().TryGetValue(tournament, out saved)) {
			foreach (RaceInfo r in saved.Races.Values) stars += r.StarsAquired;
		}
		int max = 3 * TournamentControl.getInstance().Tournaments[tournament].Races.Count;
		if (label != null) label.Text = stars + "/" + max;
	}
}
