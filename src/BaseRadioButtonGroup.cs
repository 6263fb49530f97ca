using UnityEngine;
using AssemblyCSharp;

/// <summary>One option of a RadioButtonGroupContainer; a click selects it.</summary>
public class BaseRadioButtonGroup : MonoBehaviour
{
	internal RadioButtonGroupContainer container;
	private bool pressed;
	protected bool selected;

	internal void SetSelected(bool value)
	{
		selected = value;
		showSelected(value);
	}

	/// <summary>The look of the selected or unselected option.</summary>
	protected virtual void showSelected(bool isSelected)
	{
	}

	void OnMouseDown()
	{
		pressed = true;
	}

	void OnMouseUp()
	{
		if (!pressed) return;
		pressed = false;
		click();
	}

	void OnTouchUp(TouchInfo touch)
	{
		click();
	}

	private void click()
	{
		if (container != null) container.Select(this);
	}
}
