/*
 * Gives a score for positions 1 to 4: the position's base value from a lazily filled table plus a
 * 500-point bonus reduced by the share of time spent debuffed; any other position gives 0. For
 * example, position 2 with timeInDebuff 1 and timeFull 4 gives 1320 + (500 − 125) = 1695.
 */
using System.Collections.Generic;
using P31RestKit;

namespace AssemblyCSharp
{
	public static class ExperienceLevel_Calculator
	{
		private static Dictionary<int, int> parameters = new Dictionary<int, int>();

		private static bool ready = false;

		private static float extraPoints = 500;

		private static void FillValues(){
			parameters.Add(1, 1500);
			parameters.Add(2, 1320);
			parameters.Add(3, 1150);
			parameters.Add(4, 1000);
			ready = true;
		}


		public static int GetAttributeParams(int position, float timeInDebuff, float timeFull){
			if(!ready){
				FillValues();
			}
			foreach(int i in parameters.Keys){
				if(position == i){
					return (int) (parameters[i] + (extraPoints -  ((timeInDebuff / timeFull) * extraPoints)));
				}
			}
			return 0;
		}
	}
}
