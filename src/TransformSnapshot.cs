using UnityEngine;

/// <summary>
/// A hierarchy's pose as a SimpleTree of SnapshotData, built from the objects or parsed from the
/// SimpleTreeNode text form, and restored onto a hierarchy by name.
/// </summary>
public class TransformSnapshot
{
	public enum SnapshotRestoreMode
	{
		GLOBAL
	}

	public bool IgnoreRootGameObjectName;
	private readonly SimpleTree tree;

	public TransformSnapshot(Transform root)
	{
		tree = new SimpleTree(new SnapshotData(root));
		addChildren(tree.Root, root);
	}

	private TransformSnapshot(SimpleTree tree)
	{
		this.tree = tree;
	}

	private static void addChildren(SimpleTreeNode node, Transform t)
	{
		foreach (Transform child in t) {
			SimpleTreeNode childNode = new SimpleTreeNode(new SnapshotData(child));
			node.addChild(childNode);
			addChildren(childNode, child);
		}
	}

	/// <summary>Parses "[data]", followed by "#", the children and "*" when the node has children.</summary>
	public static TransformSnapshot buildFromString(string serialized)
	{
		int pos = 0;
		string s = serialized.Trim();
		SimpleTreeNode root = parseNode(s, ref pos);
		SimpleTree t = new SimpleTree(root.Value);
		foreach (SimpleTreeNode c in root.Children) t.Root.addChild(c);
		return new TransformSnapshot(t);
	}

	private static SimpleTreeNode parseNode(string s, ref int pos)
	{
		int end = s.IndexOf(']', pos);
		SimpleTreeNode node = new SimpleTreeNode(new SnapshotData(s.Substring(pos, end - pos + 1)));
		pos = end + 1;
		if (pos < s.Length && s[pos] == '#') {
			pos++;
			while (s[pos] != '*') {
				node.addChild(parseNode(s, ref pos));
			}
			pos++;
		}
		return node;
	}

	public void restoreTransform(GameObject target, SnapshotRestoreMode mode)
	{
		if (!IgnoreRootGameObjectName && target.name != tree.Root.Value.GameObjectName) return;
		restore(tree.Root, target.transform);
	}

	private static void restore(SimpleTreeNode node, Transform t)
	{
		node.Value.restoreGlobalData(t.gameObject);
		foreach (SimpleTreeNode child in node.Children) {
			Transform match = t.FindChild(child.Value.GameObjectName);
			if (match != null) restore(child, match);
		}
	}
}
