using AssemblyCSharp.DBObj;
using UnityEngine;

namespace AssemblyCSharp.Game
{
	/// <summary>
	/// A racer. Before the start it pumps mucus into its bottle (which leaks unless it keeps pumping);
	/// racing, it pushes once each DelayBetweenPushes has run out and slides, faster while mucus lasts, until
	/// it reaches the end of the field.
	/// </summary>
	public class Player
	{
		public delegate void snailPushDelegate(Player p);

		public event snailPushDelegate OnPush;

		private const float DEFENSE_TIME = 1.5f;

		public int Id;
		public float Position;
		public float CurrentSpeed;
		public float PumpedValue;
		public bool FinishedTheRace;
		public PlayerAttributes CurrentAttributes;
		public Statistics Statistics = new Statistics();

		private readonly float slideDistance;
		private readonly float fieldLength;
		private readonly float pumpMax;
		private float pushTimer;
		private float pumpTime;
		private float defenseTimer;
		private bool racing;
		internal int FinishOrder;
		internal float timeInDebuff;

		internal Player(int id, PlayerAttributes attributes, float slideDistance, float fieldLength, float pumpMax)
		{
			Id = id;
			CurrentAttributes = attributes;
			this.slideDistance = slideDistance;
			this.fieldLength = fieldLength;
			this.pumpMax = pumpMax;
		}

		internal void StartRacing()
		{
			racing = true;
			pushTimer = 0;
		}

		internal void Tick(float dt)
		{
			if (!racing) {
				pumpTime += dt;
				if (pumpTime > 1) {
					PumpedValue = Mathf.Max(0, PumpedValue - 0.1f * pumpMax * dt);
				}
				return;
			}
			if (FinishedTheRace) return;
			if (defenseTimer > 0) {
				defenseTimer -= dt;
				CurrentSpeed = 0;
				timeInDebuff += dt;
				return;
			}
			// A push comes on the frame after the push timer has run out, so a view that times one
			// push interval from the last push has seen it run out before the next push.
			if (pushTimer > 0) {
				pushTimer -= dt;
			} else {
				float delay = (float)CurrentAttributes.DelayBetweenPushes;
				pushTimer = delay;
				float speed = slideDistance / delay;
				if (PumpedValue > 0) {
					PumpedValue = Mathf.Max(0, PumpedValue - 0.05f * pumpMax);
					speed *= 1.5f;
				}
				CurrentSpeed = speed;
				if (OnPush != null) OnPush(this);
			}
			Position += CurrentSpeed * dt;
			if (Position >= fieldLength) {
				Position = fieldLength;
				FinishedTheRace = true;
				CurrentSpeed = 0;
			}
		}

		public void Pump()
		{
			PumpedValue = Mathf.Min(PumpedValue + 0.1f * pumpMax, pumpMax);
		}

		public void ResetPumpTime()
		{
			pumpTime = 0;
		}

		/// <summary>1 + the number of racers ahead: finished earlier, further along, or level with a lower id.</summary>
		public int GetRacePosition()
		{
			int position = 1;
			Map map = Map.getGlobalReference();
			if (map == null) return position;
			foreach (Field f in map.GetFieldList()) {
				Player o = f.MyPlayer;
				if (o == this) continue;
				bool ahead;
				if (o.FinishedTheRace || FinishedTheRace) {
					ahead = o.FinishedTheRace && (!FinishedTheRace || o.FinishOrder < FinishOrder);
				} else {
					ahead = o.Position > Position || (o.Position == Position && o.Id < Id);
				}
				if (ahead) position++;
			}
			return position;
		}

		/// <summary>While racing, the snail withdraws into its shell for a moment: no pushes, no speed.</summary>
		public void ApplyDefense()
		{
			if (racing && !FinishedTheRace && defenseTimer <= 0) {
				defenseTimer = DEFENSE_TIME;
				CurrentSpeed = 0;
			}
		}
	}

	/// <summary>Speed shortens the time between pushes.</summary>
	public class PlayerAttributes
	{
		public double DelayBetweenPushes;

		internal PlayerAttributes(int speed)
		{
			DelayBetweenPushes = System.Math.Max(0.4, 1.2 - 0.02 * speed);
		}
	}
}
