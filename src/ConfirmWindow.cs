/*
 * showConfirmDialog builds the window in code: an object under Parent, placed at Parent's position
 * plus OffsetToGlobalPosition (the world origin when Parent is null). It holds the message and Yes
 * and No buttons one unit below it, one on either side.
 */
using UnityEngine;

/// <summary>
/// A yes/no question built in code: Yes or No closes the window and reports the answer once.
/// </summary>
public class ConfirmWindow
{
	public delegate void defaultEventDelegate(ConfirmWindow sender, bool result);

	public event defaultEventDelegate OnButtonClick;

	public GameObject Parent;
	public Vector3 OffsetToGlobalPosition;

	private readonly string message;
	private GameObject window;
	/// <summary>
	/// Set by the first button click; later clicks are ignored, so OnButtonClick fires at most once
	/// for this instance.
	/// </summary>
	private bool answered;

	public ConfirmWindow(string message)
	{
		this.message = message;
	}

	public void showConfirmDialog()
	{
		window = new GameObject("ConfirmWindow");
		if (Parent != null) window.transform.parent = Parent.transform;
		window.transform.position = (Parent != null ? Parent.transform.position : Vector3.zero) + OffsetToGlobalPosition;

		GameObject text = new GameObject("Message");
		text.transform.parent = window.transform;
		text.AddComponent<TextBoxBehaviour>().Text = message;

		addButton("Yes", true, new Vector3(-1, -1, 0));
		addButton("No", false, new Vector3(1, -1, 0));
	}

	private void addButton(string name, bool result, Vector3 offset)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = window.transform;
		go.transform.localPosition = offset;
		// The collider lets the button receive Unity's mouse events.
		go.AddComponent<BoxCollider>();
		go.AddComponent<BaseThreeStateButton>().clicked += delegate(BaseThreeStateButton b) {
			if (answered) return;
			answered = true;
			Object.Destroy(window);
			if (OnButtonClick != null) OnButtonClick(this, result);
		};
	}
}
