/*
 * Prints a fixed console message on mouse press and another on release.
 */
using UnityEngine;

public class ReplayButtonsHandling : MonoBehaviour {
	
	
	void OnMouseDown()
	{
		print("lenyomtad a videót");
	}
	
	void OnMouseUp()
	{
		print("felengetted a videót");
	}
}
