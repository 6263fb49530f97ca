namespace AssemblyCSharp.DBObj
{
	/// <summary>A snail's attributes, saved with the snail.</summary>
	public class Attributes
	{
		internal const string KEY = "Attributes";

		public int Dexterity = 1;
		public int Speed = 1;
		public int Strength = 1;

		/// <summary>The saved attributes of the snail, or an unsaved 1/1/1.</summary>
		public static Attributes loadAttributes(string snailName)
		{
			Attributes a = new Attributes();
			foreach (string[] r in DBRecords.Load(KEY)) {
				if (r[0] == snailName) {
					a.Dexterity = int.Parse(r[1]);
					a.Speed = int.Parse(r[2]);
					a.Strength = int.Parse(r[3]);
				}
			}
			return a;
		}

		public static void resetAttributes()
		{
			DBRecords.Delete(KEY);
		}

		internal void Save(string snailName)
		{
			DBRecords.Upsert(KEY, new string[] { snailName, Dexterity.ToString(), Speed.ToString(), Strength.ToString() }, 1);
		}
	}
}
