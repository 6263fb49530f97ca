/*
 * A tournament's display name and its races, keyed by race number.
 */
using System.Collections.Generic;

public class TournamentInfo
{
	public string Name;
	public Dictionary<int, RaceInfo> Races = new Dictionary<int, RaceInfo>();
}
