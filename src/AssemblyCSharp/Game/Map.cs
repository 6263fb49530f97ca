using System.Collections.Generic;

namespace AssemblyCSharp.Game
{
	/// <summary>The race track: a field per player and the rewards lying on it. The newest map is the global one.</summary>
	public class Map
	{
		private static Map global;
		private readonly List<Field> fields;

		public List<Reward> Rewards;

		internal Map(List<Field> fields, List<Reward> rewards)
		{
			this.fields = fields;
			this.fields.Sort((a, b) => a.MyPlayer.Id.CompareTo(b.MyPlayer.Id));
			Rewards = rewards;
			global = this;
		}

		public static Map getGlobalReference()
		{
			return global;
		}

		public List<Field> GetFieldList()
		{
			return fields;
		}

		public Field GetField(int playerId)
		{
			return fields.Find(f => f.MyPlayer.Id == playerId);
		}
	}

	public class Field
	{
		public Player MyPlayer;
	}
}
