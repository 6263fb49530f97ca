/*
 * Builds the race-progress table from two sources. TournamentControl's reference tournaments each
 * seed an empty entry, and the saved records supply the races, one six-field record per tournament
 * and race. getInstance loads once. save flattens every race back into records, and Reset drops
 * them and reseeds.
 */
using System.Collections.Generic;
using System.Globalization;

namespace AssemblyCSharp.DBObj
{
	/// <summary>
	/// The player's race progress per tournament and race: completed, tutorial completed, best time
	/// and stars. Every reference tournament has an entry, saved races or not.
	/// </summary>
	public class RacesDB
	{
		private const string KEY = "Races";
		private static RacesDB instance;

		public Dictionary<int, TournamentInfo> Tournaments = new Dictionary<int, TournamentInfo>();
		/// <summary>
		/// When true, load keeps the current dictionary and only adds to it: seeding skips
		/// tournaments already present, and saved races overwrite races with the same number.
		/// </summary>
		public bool DontClearTournamentsContainerOnLoad;

		public static RacesDB getInstance()
		{
			if (instance == null) {
				instance = new RacesDB();
				instance.load();
			}
			return instance;
		}

		public Dictionary<int, TournamentInfo> load()
		{
			if (!DontClearTournamentsContainerOnLoad) {
				Tournaments = new Dictionary<int, TournamentInfo>();
			}
			// Seeding runs before the records are read, so a tournament keeps its reference Name;
			// a saved tournament number unknown to the reference gets an entry without a name.
			seed();
			foreach (string[] r in DBRecords.Load(KEY)) {
				int t = int.Parse(r[0]);
				if (!Tournaments.ContainsKey(t)) Tournaments[t] = new TournamentInfo();
				RaceInfo race = new RaceInfo();
				race.IsCompleted = r[2] == "1";
				race.IsTutorialCompleted = r[3] == "1";
				// Times are written and read with the invariant culture, so 12.5 reads back
				// unchanged under any device culture.
				race.RaceTime = float.Parse(r[4], CultureInfo.InvariantCulture);
				race.StarsAquired = int.Parse(r[5]);
				Tournaments[t].Races[int.Parse(r[1])] = race;
			}
			return Tournaments;
		}

		private void seed()
		{
			foreach (KeyValuePair<int, TournamentInfo> t in TournamentControl.getInstance().Tournaments) {
				if (!Tournaments.ContainsKey(t.Key)) {
					TournamentInfo info = new TournamentInfo();
					info.Name = t.Value.Name;
					Tournaments[t.Key] = info;
				}
			}
		}

		public void save()
		{
			List<string[]> records = new List<string[]>();
			foreach (KeyValuePair<int, TournamentInfo> t in Tournaments) {
				foreach (KeyValuePair<int, RaceInfo> r in t.Value.Races) {
					records.Add(new string[] { t.Key.ToString(), r.Key.ToString(), r.Value.IsCompleted ? "1" : "0", r.Value.IsTutorialCompleted ? "1" : "0",
						r.Value.RaceTime.ToString(CultureInfo.InvariantCulture), r.Value.StarsAquired.ToString() });
				}
			}
			DBRecords.Save(KEY, records);
		}

		public void Reset()
		{
			DBRecords.Delete(KEY);
			Tournaments = new Dictionary<int, TournamentInfo>();
			seed();
		}
	}
}
