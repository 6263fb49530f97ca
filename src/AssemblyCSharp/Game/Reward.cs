namespace AssemblyCSharp.Game
{
	/// <summary>A reward lying on the track at Position; it expires once, for the racer who collects it.</summary>
	public class Reward
	{
		public delegate void executed(Player p);

		public event executed IAmExecuted;

		public RewardsOnField MyRevard;
		public float Position;
		private bool expired;

		internal Reward(RewardsOnField kind, float position)
		{
			MyRevard = kind;
			Position = position;
		}

		public void expire(Player collector)
		{
			if (expired) return;
			expired = true;
			if (IAmExecuted != null) IAmExecuted(collector);
		}
	}

	public enum RewardsOnField
	{
		STAR,
		COINS
	}
}
