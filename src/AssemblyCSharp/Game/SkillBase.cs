/*
 * Plain holder of a skill's code, level and charge.
 */
namespace AssemblyCSharp.Game
{
	public class SkillBase
	{
		public int SkillCode;
		public int Level;
		public int SkillCharge;
	}
}
