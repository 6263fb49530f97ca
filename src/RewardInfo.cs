/// <summary>A race's fixed reward, granted on its first win.</summary>
public class RewardInfo
{
	public RewardType RewardType;
	public RewardConv Conv = new RewardConv();
}

public enum RewardType
{
	COINS,
	SKIN,
	SET_SKILL_LEVEL
}

/// <summary>ValueToSet is the partcode of a SKIN and the level of a SET_SKILL_LEVEL.</summary>
public class RewardConv
{
	public int Coins;
	public SelectedPartMode PartType;
	public int ValueToSet;
	public int SkillCode;
}
