/*
 * Wipes saved progress after the player confirms a dialog opened by the reset button. On
 * confirmation, the stored achievements, attributes, skills, snails, statistics and races are
 * reset. The tournament and race menu scenes are then unloaded and preloaded again, and the cached
 * font mesh builders are dropped.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

/// <summary>
/// The reset button's logic is attached to this class.
/// </summary>
public class ResetGame : MonoBehaviour
{
	public BaseTwoStateButton resetButton;
	public GameObject optionsMenu;
	
	void Start()
	{
		// The subscription happens here, so a missing button fails at start rather than on click.
		if(resetButton == null) { throw new Exception("You have to provide a reset button to make this script work"); }
		
		resetButton.clicked += confirm;
	}
	
	void reset(ConfirmWindow sender, bool result)
    {
        // A false result leaves everything unchanged.
        if(result)
        {
			DBObj.Achievements.resetAchievements();
			
			DBObj.Attributes.resetAttributes();
			
			DBObj.Skills.resetSkills();
			
			DBObj.Snails.resetSnails();
			
			DBObj.Statistics.resetStatistics();
			
			DBObj.Skills.resetSkills();
			
			DBObj.CurrentSkills.resetSkills();
			
			DBObj.RacesDB.getInstance().Reset();
			
			MenuHandler mh = MenuHandler.GetInstance();
			mh.UnloadScenes(new int[] { mh.tournamentMenuSceneId, mh.raceMenuSceneId });
			mh.tournamentMenu.isInitialized = false;
			DBObj.RacesDB.getInstance().DontClearTournamentsContainerOnLoad = false;
			
			TFontRepository.getInstance().DeleteMeshBuilders(new string[] { "card", "Card", "Footer" });
			TFontRepository.getInstance().ClearInstance();
			
			LoadScreenBehaviour screen = mh.PreloadScenes(new int[] { mh.tournamentMenuSceneId, mh.raceMenuSceneId }, 0, false);
			screen.LoadSuccessFunction += new LoadScreenBehaviour.LoadSuccess(mh.DeactivateLoadScreen);
			
			DBObj.NewSkillsDB.Clear();
        }
    }
	
	void confirm(BaseTwoStateButton sender)
    {
        ConfirmWindow cnfw = new ConfirmWindow(string.Empty);
		cnfw.Parent = optionsMenu;
		// Offsets the dialog by 0.4 units toward negative z from the options menu.
		cnfw.OffsetToGlobalPosition = new Vector3(0, 0, -0.4f);
		
		cnfw.OnButtonClick += new ConfirmWindow.defaultEventDelegate(reset);
        
		cnfw.showConfirmDialog();
    }
}
