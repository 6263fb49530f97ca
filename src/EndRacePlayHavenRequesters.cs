/*
 * Holds two arrays of content requesters and shares the first instance to wake through a static
 * Instance.
 */
using UnityEngine;
using PlayHaven;

public class EndRacePlayHavenRequesters : MonoBehaviour {
	public PlayHavenContentRequester[] tour1Requesters;
	public PlayHavenContentRequester[] tour2Requesters;
	
    private static EndRacePlayHavenRequesters instance;

	public static EndRacePlayHavenRequesters Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}
}
