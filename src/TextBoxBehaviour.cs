using System.Collections.Generic;
using UnityEngine;

/// <summary>A text box: its text wrapped to lineLength characters into the TLabel on the same object.</summary>
public class TextBoxBehaviour : MonoBehaviour
{
	public bool refreshOnce;

	[SerializeField]
	private int lineLength;
	[SerializeField]
	private string text;
	private bool dirty;

	public string Text {
		get { return text; }
		set {
			text = value;
			dirty = true;
		}
	}

	void Update()
	{
		if (!dirty && !refreshOnce) return;
		List<string> lines = WrapUtility.wrapByTextLength(text ?? "", lineLength);
		TLabel label = GetComponent<TLabel>() ?? gameObject.AddComponent<TLabel>();
		label.Text = string.Join("\n", lines.ToArray());
		label.forceRedraw();
		dirty = false;
		refreshOnce = false;
	}
}
