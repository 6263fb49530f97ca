/*
 * Maps music, race music and effects to their tag strings; any other audio type returns null.
 */
using AssemblyCSharp;

public static class AudioTypeExtension
{
	public static string getTag(this AudioType type)
	{
		switch (type)
		{
		case AudioType.MUSIC:
			return "v_Music";
		case AudioType.RACE_MUSIC:
			return "v_RaceMusic";
		case AudioType.EFFECTS:
			return "v_Effects";
		}
		return null;
	}
}
