/*
 * A MonoBehaviour with an empty constructor and no other members.
 */
using UnityEngine;

public class PlayHavenEventHandler : MonoBehaviour
{
	public PlayHavenEventHandler ()
	{

	}
}
