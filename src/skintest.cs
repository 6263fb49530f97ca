/*
 * Logs a test line at start, and when run is set, prints each race of tournament 1 with its
 * completion, time, stars and field length, then clears the flag.
 */
using UnityEngine;

using AssemblyCSharp.DBObj;

using System;

using AssemblyCSharp.Debug.LogInterface;

public class skintest : MonoBehaviour {
	public bool run;
	
	
	void Start()
	{
		AssemblyCSharp.Debug.LogInterface.Console.writeToConsole("test");
	}
	
	
	void Update()
	{
		
		if (run)
		{
			RacesDB racedb = RacesDB.getInstance();
			
			foreach (var key in racedb.Tournaments[1].Races)
			{
				print(String.Format("{0} - {1} - {2} - {3} - {4}", key.Key, key.Value.IsCompleted, key.Value.RaceTime, key.Value.StarsAquired, key.Value.FieldLength));
			}
			
			run=false;
		}
				
	}
}
