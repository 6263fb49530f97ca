namespace AssemblyCSharp.Game
{
	/// <summary>The race's settings; Owner is the human's snail and, once the race is built, its player.</summary>
	public class RaceSettings
	{
		private static RaceSettings instance;

		public SnailPlayerModel Owner = new SnailPlayerModel();

		public static RaceSettings getRaceSettingsInstance()
		{
			if (instance == null) {
				instance = new RaceSettings();
			}
			return instance;
		}
	}
}
