using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// A menu button with an enabled, disabled and clicked state. A press shows the clicked look; the
/// release restores the state's look, fires clicked and sends OnButtonClicked to its own object.
/// </summary>
public class BaseThreeStateButton : MonoBehaviour
{
	public delegate void Clicked(BaseThreeStateButton button);

	public event Clicked clicked;

	public string tagInfo;

	private ButtonState buttonState = ButtonState.Enabled;
	protected bool pressed;

	public ButtonState ButtonState {
		get { return buttonState; }
		set {
			buttonState = value;
			showState(pressed ? ButtonState.Clicked : buttonState);
		}
	}

	protected virtual bool canClick()
	{
		return buttonState != ButtonState.Disabled;
	}

	/// <summary>The look of a state; the base button has no art.</summary>
	protected virtual void showState(ButtonState state)
	{
	}

	void OnMouseDown()
	{
		press();
	}

	void OnTouchDown(TouchInfo touch)
	{
		press();
	}

	void OnMouseUp()
	{
		release();
	}

	void OnTouchUp(TouchInfo touch)
	{
		release();
	}

	void mouseuponoutside()
	{
		pressed = false;
		showState(buttonState);
	}

	private void press()
	{
		if (!canClick()) return;
		pressed = true;
		showState(ButtonState.Clicked);
	}

	private void release()
	{
		if (!pressed) return;
		pressed = false;
		showState(buttonState);
		if (clicked != null) clicked(this);
		gameObject.SendMessage("OnButtonClicked", this, SendMessageOptions.DontRequireReceiver);
	}
}
