using UnityEngine;

/// <summary>A race button: a release after a press fires OnClick (buttonHandlerTutorial without the tutorial gate).</summary>
public class buttonHandler : MonoBehaviour {

    public delegate void buttonEvent(buttonHandler sender);

    public event buttonEvent OnClick;

    private bool isPressed;

    void OnMouseDown() {
        this.isPressed = true;
    }

    void OnMouseUp() {
        if (!this.isPressed) return;
        this.isPressed = false;
        if (this.OnClick != null) {
            this.OnClick(this);
        }
    }
}
