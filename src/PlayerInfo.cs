/// <summary>Who races on a field; AiInfo is never null (the human's carries the boss flag of the race).</summary>
public class PlayerInfo
{
	public PlayerControl ControlledBy;
	public AiInfo AiInfo = new AiInfo();
}

public enum PlayerControl
{
	Human,
	AI
}

public class AiInfo
{
	public bool IsBoss;
	internal int Speed = 1;
	internal int Strength = 1;
	internal int Dexterity = 1;
}
