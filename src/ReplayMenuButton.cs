/*
 * Tints this object's material black while pressed and blue when released.
 */
using UnityEngine;

public class ReplayMenuButton : MonoBehaviour {

	void OnMouseDown()
	{
		renderer.material.color = Color.black;
	}
	
	void OnMouseUp()
	{
		renderer.material.color = Color.blue;
	}
}
