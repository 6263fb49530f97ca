using UnityEngine;

/*
 * This should not be attached to a GameObject with matte mesh and tl labels as children - these
 * won't be assigned plain and highlight and won't react to StretchTlabel changes. MatteMesh
 * child objects must be both arranged to be children of ButtonBehaviour per se.
 *
 * ButtonBehaviour itself, can be attached to they highest-level parent.
 */

public class ButtonBehaviour : MonoBehaviour
{
	public GameObject plain;
	public GameObject highlight;
	public int id;
	
	public bool button_enabled = true;
	
	public bool highlightOnMouseDown = true;
	public bool overrideSwitchBehaviour;
	
	public delegate void Clicked(ButtonBehaviour button);
	public event Clicked clicked;
	
	private bool mouseDownOccured;
	private bool buttonState;

	void Start()
	{
		//Hack
		SwitchOff();
		
		// A null plain falls back to this object, so its own renderers and its children's
		// renderers act as the plain state.
		if (plain == null) {
			plain = gameObject;
		}
	}
	
	void OnMouseUp()
	{
		mouseup();
	}
	
	void OnTouchDown()
	{
		mousedown();
	}
	
	void OnTouchUp()
	{
		mouseup();
	}
	
	void OnMouseDown()
	{
		mousedown();
	}
	
	public void Hide()
	{
		Renderer thisRenderer = renderer;
		if (thisRenderer != null) {
			thisRenderer.enabled = false;
		}
		
		// Only direct children are touched here, not deeper descendants.
		foreach (Transform t in transform) {
			thisRenderer = t.renderer;
			if(thisRenderer != null) {
				thisRenderer.enabled = false;
			}
		}
	}
	
	public void Show()
	{
		Renderer thisRenderer = renderer;
		if (thisRenderer != null) {
			thisRenderer.enabled = true;
		}
		
		foreach (Transform t in transform) {
			thisRenderer = t.renderer;
			if(thisRenderer != null) {
				thisRenderer.enabled = true;
			}
		}
		
		// Enabling every renderer above would show plain and highlight together, so the stored
		// state is applied again.
		Switch(buttonState);
	}
	
	public void SwitchOn()
	{
		buttonState = true;
		Switch(true);
	}
	
	public void SwitchOff()
	{
		buttonState = false;
		Switch(false);
	}
	
	public void EnableRendererDisableButton()
	{
		if (renderer != null) {
			renderer.enabled = true;
		}
		
		button_enabled = false;
	}
	
	public void DisableRendererEnableButton()
	{
		if (renderer != null) {
			renderer.enabled = false;
		}
		
		button_enabled = true;
	}
	
	/// <summary>
	/// Used for a release outside the button: the highlight is cleared but clicked is never raised.
	/// </summary>
	public void mouseuponoutside()
	{
		if (button_enabled && mouseDownOccured) {
			SwitchOff();
		}
		
		mouseDownOccured = false;
	}

	public void mouseup()
	{
		// A click needs an earlier mousedown on this button, and the flag is cleared in every
		// case, so a stray release does nothing.
		if (button_enabled && mouseDownOccured) {
			SwitchOff();
			
			// The click sound plays only when something is subscribed to clicked.
			if (clicked != null) {
				var audioRepo = AudioClipRepository.getInstance();
				audioRepo.playAudioSource(audioRepo.menu_buttonClick, false, AudioType.EFFECTS);
				clicked(this);
			}
		}
		mouseDownOccured = false;
	}
	
	public void mousedown()
	{
		mouseDownOccured = true;
		
		if (button_enabled && highlightOnMouseDown) {
			SwitchOn();
		}
	}
	
	void SetVisible(GameObject o, bool b)
	{
		if (o == null) {
			return;
		}
		
		Renderer[] c = o.GetComponentsInChildren<Renderer>();
		
		for (int i=0; i<c.Length; i++) {
			c[i].enabled = b;
		}
	}
	
	void Switch(bool b)
	{
		// With overrideSwitchBehaviour set, buttonState still changes but the renderers are left
		// as they are.
		if (overrideSwitchBehaviour) {
			return;
		}
		
		SetVisible(plain, !b);
		SetVisible(highlight, b);
	}
}
