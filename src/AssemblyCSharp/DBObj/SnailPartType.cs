/*
 * Part kinds, stored by name in SkinsDB's unlock entries.
 */
namespace AssemblyCSharp.DBObj
{
	public enum SnailPartType
	{
		BODY,
		SHELL,
		ADORNMENT,
		EXTENSION
	}
}
