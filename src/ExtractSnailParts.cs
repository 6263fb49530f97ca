using UnityEngine;

/// <summary>
/// A debug tool: copies a head, body or shell of the source snail out beside it, named by its code.
/// Heads and bodies are the snail's children by code; shells hang under Bone029.
/// </summary>
public class ExtractSnailParts : MonoBehaviour
{
	[SerializeField]
	private Transform snail;

	public void getHead(int code)
	{
		extract(snail, code - 1, string.Format("head_{0:D2}", code));
	}

	public void getBody(int code)
	{
		extract(snail, code - 1, string.Format("body_{0:D2}", code));
	}

	public void getShell(int code)
	{
		Transform bone = snail.Find("Bone029");
		Transform shell = bone != null ? bone.FindChild(string.Format("shell_{0:D2}", code)) : null;
		if (shell == null) {
			Debug.LogError("No shell " + code);
			return;
		}
		copy(shell, string.Format("shell_{0:D2}", code));
	}

	private void extract(Transform root, int index, string name)
	{
		if (index < 0 || index >= root.GetChildCount()) {
			Debug.LogError("No part " + name);
			return;
		}
		copy(root.GetChild(index), name);
	}

	private void copy(Transform part, string name)
	{
		GameObject c = (GameObject)Instantiate(part.gameObject);
		c.name = name;
		c.SetActiveRecursively(true);
		c.transform.position = snail.position;
	}
}
