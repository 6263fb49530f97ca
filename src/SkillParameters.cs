/// <summary>
/// A plain data holder for one skill: a float parameter array, name, tier, level limit, price and
/// measure, and several text fields.
/// </summary>
public class SkillParameters
{
	public SkillParameters ()
	{
	}

	public float[] Params { get; set; }

	public string Name { get; set; }

	public int Tier { get; set; }

	public int MaximumLevel { get; set; }

	public int LevelPrice { get; set; }

	public int LevelMeasure { get; set; }
	
	public string Story { get; set; }

	public string Description { get; set; }

	public string RankDescription { get; set; }

	public string[] PropertiesInDescription { get; set; }
}
