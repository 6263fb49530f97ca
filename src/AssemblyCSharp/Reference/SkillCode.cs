using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp.Game;

namespace AssemblyCSharp.Reference
{
	/// <summary>
	/// The skill catalogue from the skills resource: "code|name|c0,c1,c2,c3" gives the charge at each
	/// level, -1 for a non-charge skill. Level 0 is the locked preview.
	/// </summary>
	public static class SkillCode
	{
		private static Dictionary<int, int[]> charges;
		private static int[] codes;

		public static int[] allSkillCode {
			get {
				load();
				return codes;
			}
		}

		/// <summary>A new SkillBase on every call, the level clamped to the catalogue's levels.</summary>
		public static SkillBase Decode(int skillCode, int level)
		{
			load();
			int[] c = charges[skillCode];
			SkillBase skill = new SkillBase();
			skill.SkillCode = skillCode;
			skill.Level = Mathf.Clamp(level, 0, c.Length - 1);
			skill.SkillCharge = c[skill.Level];
			return skill;
		}

		private static void load()
		{
			if (charges != null) return;
			charges = new Dictionary<int, int[]>();
			List<int> order = new List<int>();
			foreach (string raw in ((TextAsset)Resources.Load("skills")).text.Split('\n')) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string[] f = line.Split('|');
				int code = int.Parse(f[0]);
				charges[code] = System.Array.ConvertAll(f[2].Split(','), int.Parse);
				order.Add(code);
			}
			codes = order.ToArray();
		}
	}
}
