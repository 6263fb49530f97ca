/*
 * Loads the tournament definitions once, on the first getInstance call, from the "tournaments"
 * text resource. It keeps TournamentInfo entries by tournament id, and each holds RaceInfo entries
 * by race number. parse splits the text into lines and passes race lines to parseRace, which fills
 * a race from key=value fields using parseReward, parseFloat and parseVector, then builds its two
 * players. SelectedTournament and SelectedRace are shared choice fields that menus write, as
 * TournamentMenu does on a click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using AssemblyCSharp.Game;

/// <summary>
/// The tournaments and races as the tournaments resource gives them (never saved), and the race the
/// player has chosen.
/// </summary>
public class TournamentControl
{
	private static TournamentControl instance;

	public Dictionary<int, TournamentInfo> Tournaments = new Dictionary<int, TournamentInfo>();
	public int SelectedTournament = 1;
	public int SelectedRace = 1;

	public static TournamentControl getInstance()
	{
		if (instance == null) {
			instance = new TournamentControl();
			// Resources.Load gives null when the asset is missing, and reading .text on that null
			// then throws.
			instance.parse(((TextAsset)Resources.Load("tournaments")).text);
		}
		return instance;
	}

	/// <summary>
	/// "T|id|name" lines and "R|t|r|key=value|..." lines; '#' starts a comment line.
	/// </summary>
	private void parse(string text)
	{
		foreach (string raw in text.Split('\n')) {
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// f[0] is the record type; lines of any other type are skipped.
			string[] f = line.Split('|');
			if (f[0] == "T") {
				TournamentInfo t = new TournamentInfo();
				t.Name = f[2];
				Tournaments[int.Parse(f[1])] = t;
			} else if (f[0] == "R") {
				// The tournament's T line must come earlier in the text or this lookup throws
				// KeyNotFoundException; a repeated race number replaces the earlier race.
				Tournaments[int.Parse(f[1])].Races[int.Parse(f[2])] = parseRace(f);
			}
		}
	}

	private static RaceInfo parseRace(string[] f)
	{
		RaceInfo race = new RaceInfo();
		// Field number (1 or 2) that the human plays; any other value leaves both players AI.
		int human = 1;
		bool boss = false;
		AiInfo ai = new AiInfo();
		for (int i = 3; i < f.Length; i++) {
			// Splits into at most two parts, so a value may itself contain '='; a key not handled
			// below is ignored.
			string[] kv = f[i].Split(new char[] { '=' }, 2);
			string v = kv[1];
			switch (kv[0]) {
			case "length": race.FieldLength = int.Parse(v); break;
			case "player": race.StartPlayerName = v; break;
			case "enemy": race.StartEnemyName = v; break;
			case "playerFont": race.StartPlayerNameType = (TFontType)Enum.Parse(typeof(TFontType), v); break;
			case "enemyFont": race.StartEnemyNameType = (TFontType)Enum.Parse(typeof(TFontType), v); break;
			case "human": human = int.Parse(v); break;
			case "boss": boss = v == "1"; break;
			case "ai":
				string[] a = v.Split(',');
				ai.Speed = int.Parse(a[0]);
				ai.Strength = int.Parse(a[1]);
				ai.Dexterity = int.Parse(a[2]);
				break;
			case "onfield":
				foreach (string item in v.Split(',')) {
					string[] p = item.Split('@');
					race.OnField.Add(new KeyValuePair<RewardsOnField, float>(p[0] == "S" ? RewardsOnField.STAR : RewardsOnField.COINS, parseFloat(p[1])));
				}
				break;
			case "reward": race.Rewards.Add(parseReward(v.Split(':'))); break;
			case "pName": race.StartPlayerNamePosition = parseVector(v); break;
			case "pNameFrom": race.StartPlayerNamePositionFrom = parseVector(v); break;
			case "pNameRot": race.StartPlayerNameRotation = parseVector(v); break;
			case "pNameRotFrom": race.StartPlayerNameRotationFrom = parseVector(v); break;
			case "eName": race.StartEnemyNamePosition = parseVector(v); break;
			case "eNameFrom": race.StartEnemyNamePositionFrom = parseVector(v); break;
			case "eNameRot": race.StartEnemyNameRotation = parseVector(v); break;
			case "eNameRotFrom": race.StartEnemyNameRotationFrom = parseVector(v); break;
			case "pMove": race.StartPlayerNameMoveTime = parseFloat(v); break;
			case "eMove": race.StartEnemyNameMoveTime = parseFloat(v); break;
			case "fade": race.StartNameFadeTime = parseFloat(v); break;
			case "cam": race.CameraOnStartIntarpolationTime = parseFloat(v); break;
			}
		}
		for (int field = 1; field <= 2; field++) {
			PlayerInfo p = new PlayerInfo();
			// With human=2, field 1 is AI and gets the parsed ai stats, while field 2 is human and
			// gets an empty AiInfo.
			p.ControlledBy = field == human ? PlayerControl.Human : PlayerControl.AI;
			p.AiInfo = field == human ? new AiInfo() : ai;
			p.AiInfo.IsBoss = boss && field == human;
			race.Players[field] = p;
		}
		return race;
	}

	private static RewardInfo parseReward(string[] r)
	{
		RewardInfo reward = new RewardInfo();
		// The name must match a RewardType member exactly. The remaining fields depend on it:
		// "SET_SKILL_LEVEL:4:2" sets SkillCode 4 and ValueToSet 2, and other types read nothing
		// after r[0].
		reward.RewardType = (RewardType)Enum.Parse(typeof(RewardType), r[0]);
		switch (reward.RewardType) {
		case RewardType.COINS:
			reward.Conv.Coins = int.Parse(r[1]);
			break;
		case RewardType.SKIN:
			reward.Conv.PartType = (SelectedPartMode)Enum.Parse(typeof(SelectedPartMode), r[1]);
			reward.Conv.ValueToSet = int.Parse(r[2]);
			break;
		case RewardType.SET_SKILL_LEVEL:
			reward.Conv.SkillCode = int.Parse(r[1]);
			reward.Conv.ValueToSet = int.Parse(r[2]);
			break;
		}
		return reward;
	}

	private static float parseFloat(string v)
	{
		// Invariant culture keeps '.' as the decimal mark in any device locale.
		return float.Parse(v, CultureInfo.InvariantCulture);
	}

	private static Vector3 parseVector(string v)
	{
		string[] p = v.Split(',');
		return new Vector3(parseFloat(p[0]), parseFloat(p[1]), parseFloat(p[2]));
	}
}
