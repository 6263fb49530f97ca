/*
 * Pairs a Snails object with the in-game Player it belongs to.
 */
using AssemblyCSharp.Game;
using AssemblyCSharp.DBObj;

	public class SnailPlayerModel {
		public SnailPlayerModel() {}
		
		public Snails SnailObject { 
			get;
			set;
		}

		public Player IngamePlayer {
			get;
			set;
		}
		
		
	}
