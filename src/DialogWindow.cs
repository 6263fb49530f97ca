using UnityEngine;

/// <summary>
/// A message window with an OK button or a custom left and right pair. Any of its buttons closes
/// it before the caller's handlers run.
/// </summary>
public class DialogWindow : MonoBehaviour
{
	public enum DialogButtons
	{
		OK,
		LeftRightCustom
	}

	public ThreeStateUVButton leftButton;
	public ThreeStateUVButton rightButton;
	public ThreeStateUVButton okButton;

	[SerializeField]
	private TextBoxBehaviour message;

	void Awake()
	{
		foreach (ThreeStateUVButton b in new ThreeStateUVButton[] { okButton, leftButton, rightButton }) {
			if (b != null) b.clicked += Close;
		}
		gameObject.SetActiveRecursively(false);
	}

	private void Close(BaseThreeStateButton button)
	{
		gameObject.SetActiveRecursively(false);
	}

	public void ShowDialog(string text, DialogButtons buttons)
	{
		gameObject.SetActiveRecursively(true);
		if (message != null) message.Text = text;
		bool custom = buttons == DialogButtons.LeftRightCustom;
		if (okButton != null) okButton.gameObject.SetActiveRecursively(!custom);
		if (leftButton != null) leftButton.gameObject.SetActiveRecursively(custom);
		if (rightButton != null) rightButton.gameObject.SetActiveRecursively(custom);
		if (custom) {
			leftButton.Refresh();
			rightButton.Refresh();
		}
	}
}
