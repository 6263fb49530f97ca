/*
 * Holds inspector-set action ids reported when certain races finish, and Instance keeps the first
 * one to wake.
 */
using UnityEngine;

public class TapJoyActionIDs : MonoBehaviour {
	
	public string tour1Lvl1Completed;
	public string tour1Lvl4Completed;
	public string tour2Lvl8Completed;
	
	private static TapJoyActionIDs instance;
	
	public static TapJoyActionIDs Instance
	{
		get { return instance; }
	}
	
	void Awake()
	{
		if (instance == null) 
		{ 
			instance = this;
		}
	}

}
