using UnityEngine;
using AssemblyCSharp;

/// <summary>A touch area of the race screen; a release fires mouseRaceUp with the object's name.</summary>
public class RaceSkillButton : MonoBehaviour
{
	public delegate void mouseUpRace(string name);

	public event mouseUpRace mouseRaceUp;

	void OnMouseUp()
	{
		released();
	}

	void OnTouchUp(TouchInfo touch)
	{
		released();
	}

	private void released()
	{
		if (mouseRaceUp != null) mouseRaceUp(gameObject.name);
	}
}
