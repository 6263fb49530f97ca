/*
 * Shows one of two GameObjects and hides the other, starting from defaultOn and swapping on each
 * click; the current state is read from the renderer of on.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public GameObject on;
	public GameObject off;

	public bool defaultOn;

	// Use this for initialization
	void Start () {
		Switch(this.defaultOn);
	}

	private void Toggle() {
		this.Switch(!this.on.renderer.enabled);
	}

	private void Switch(bool b) {
		this.SetVisible(this.on, b);
		this.SetVisible(this.off, !b);
	}

	private void SetVisible(GameObject o, bool b) {
		// Sets the renderer of each found component's GameObject.
		Component[] toggles = o.GetComponentsInChildren<Component>();

		foreach (Component t in toggles)
			t.renderer.enabled = b;
	}

	void OnMouseDown() {
		this.Toggle();
	}
}
