using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp.Game;

/// <summary>
/// One race: its reference data (track, players, rewards, intro) from TournamentControl, or the
/// player's progress on it from RacesDB. A RaceTime of -1 means no time is stored.
/// </summary>
public class RaceInfo
{
	public bool IsCompleted;
	public bool IsTutorialCompleted;
	public float RaceTime = -1;
	public int StarsAquired;
	public int FieldLength;

	public Dictionary<int, PlayerInfo> Players = new Dictionary<int, PlayerInfo>();
	public List<RewardInfo> Rewards = new List<RewardInfo>();
	internal List<KeyValuePair<RewardsOnField, float>> OnField = new List<KeyValuePair<RewardsOnField, float>>();

	public string StartPlayerName = "";
	public string StartEnemyName = "";
	public TFontType StartPlayerNameType = TFontType.Default;
	public TFontType StartEnemyNameType = TFontType.Default;
	public Vector3 StartPlayerNamePosition;
	public Vector3 StartPlayerNamePositionFrom;
	public Vector3 StartPlayerNameRotation;
	public Vector3 StartPlayerNameRotationFrom;
	public Vector3 StartEnemyNamePosition;
	public Vector3 StartEnemyNamePositionFrom;
	public Vector3 StartEnemyNameRotation;
	public Vector3 StartEnemyNameRotationFrom;
	public float StartPlayerNameMoveTime = 1;
	public float StartEnemyNameMoveTime = 1;
	public float StartNameFadeTime = 1;
	public float CameraOnStartIntarpolationTime = 3;
}
