/*
 * Keeps one selected option among registered radio options. Options join through subscribePluss,
 * which sets their container, or are gathered from the children by Initialize. Refresh marks the
 * option at SelectedItemIndex as selected and every other one as unselected. An option calls
 * Select to move the selection and raise OneOfMyButtonsClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of radio options of which one is selected: the tuning shop's tabs and the part icons.
/// </summary>
public class RadioButtonGroupContainer : MonoBehaviour
{
	public event Action<BaseRadioButtonGroup> OneOfMyButtonsClicked;

	public List<BaseRadioButtonGroup> myRadioButtons;
	public int SelectedItemIndex;

	/// <summary>
	/// Stays null until Refresh runs with at least one option.
	/// </summary>
	private BaseRadioButtonGroup selectedButton;

	public BaseRadioButtonGroup SelectedButton {
		get { return selectedButton; }
	}

	public void subscribePluss(BaseRadioButtonGroup button)
	{
		if (myRadioButtons == null) myRadioButtons = new List<BaseRadioButtonGroup>();
		myRadioButtons.Add(button);
		button.container = this;
	}

	public void deleteMyRadioButtonsList()
	{
		foreach (BaseRadioButtonGroup b in myRadioButtons) {
			if (b != null) b.container = null;
		}
		myRadioButtons.Clear();
		selectedButton = null;
	}

	/// <summary>Selects the child option named after the mode (the tabs carry the mode names).</summary>
	public void Initialize(int partMode)
	{
		if (myRadioButtons == null || myRadioButtons.Count == 0) {
			foreach (BaseRadioButtonGroup b in GetComponentsInChildren<BaseRadioButtonGroup>()) {
				subscribePluss(b);
			}
		}
		string name = ((SelectedPartMode)partMode).ToString();
		// Matches option object names against the enum name; with no match the previous index
		// stays.
		int index = myRadioButtons.FindIndex(b => b.name == name);
		if (index >= 0) SelectedItemIndex = index;
		Refresh();
	}

	public void Refresh()
	{
		if (myRadioButtons == null || myRadioButtons.Count == 0) return;
		// An out-of-range index falls back to the first option; for example, index 5 with 3
		// options selects index 0.
		if (SelectedItemIndex < 0 || SelectedItemIndex >= myRadioButtons.Count) SelectedItemIndex = 0;
		selectedButton = myRadioButtons[SelectedItemIndex];
		foreach (BaseRadioButtonGroup b in myRadioButtons) {
			b.SetSelected(b == selectedButton);
		}
	}

	internal void Select(BaseRadioButtonGroup button)
	{
		// A button not in the list gives -1, which Refresh turns into index 0.
		SelectedItemIndex = myRadioButtons.IndexOf(button);
		Refresh();
		if (OneOfMyButtonsClicked != null) OneOfMyButtonsClicked(button);
	}
}
