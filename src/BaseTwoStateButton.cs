using System;
using UnityEngine;

/// <summary>A button that is down while pressed and fires clicked on the release.</summary>
public class BaseTwoStateButton : MonoBehaviour
{
	public event Action<BaseTwoStateButton> clicked;

	private bool isDown;

	void OnMouseDown()
	{
		isDown = true;
	}

	void OnMouseUp()
	{
		if (!isDown) return;
		isDown = false;
		if (clicked != null) clicked(this);
	}
}
