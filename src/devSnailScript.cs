/*
 * Inspector toggles that, on the next frame, write the chosen points, experience and part codes
 * into the current menu snail and save it, or set and save the coin count.
 */
using UnityEngine;
using AssemblyCSharp.DBObj;

public class devSnailScript : MonoBehaviour {
	
	public bool set_points;
	public bool set_coins;
	public int adornment;
	
	public int unusedAttributes = 50;
	public int unusedSkillPoints = 50;
	public int experience_points = 999999999;
	
	public int bodypart = 1;
	public int shell = 1;
	
	public int coin = 1;

	// Update is called once per frame
	void Update () {
		if (set_points)
		{
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.UnUsedAttributePoints = unusedAttributes;
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.UnUsedSkillPoints = unusedSkillPoints;
			
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.ExperiencePoints = experience_points;
			
			// Slots 0, 2 and 3 of PartCodes receive body part, shell and adornment, while slot 1
			// is left as it was.
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.PartCodes[0] = bodypart;
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.PartCodes[2] = shell;
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.PartCodes[3] = adornment;
			
			MenuPlayer.getMenuPlayerInstance().CurrentSnail.SaveMeFull();
			
			// Clearing the flag makes the toggle a one-shot write rather than one that repeats
			// every frame.
			set_points = false;
		}
		
		if (set_coins)
		{
			CoinsDB cc = CoinsDB.getInstance();
			cc.CoinCount = coin;
			cc.save();
			
			set_coins = false;
		}
	}
}
