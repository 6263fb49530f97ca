/*
 * Setting reset_game, even in the editor, clears achievements, attributes, skills, snails and
 * statistics once, then clears the flag.
 */
using UnityEngine;
using AssemblyCSharp.DBObj;

using UnityEngine;

[ExecuteInEditMode]
public class reset : MonoBehaviour {
	
	public bool reset_game;
	
	void Update () {
		if (reset_game)
		{
			Achievements.resetAchievements();
			Attributes.resetAttributes();
			Skills.resetSkills();
			Snails.resetSnails();
			Statistics.resetStatistics();
			
			reset_game = false;
		}
	}
}
