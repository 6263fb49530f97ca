/*
 * A tree node that holds one SnapshotData, a parent link and an ordered list of children. addChild
 * sets the child's parent, but removeChild leaves it unchanged. ToString writes a subtree as text.
 */
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

	/// <summary>
	/// Simple tree node.
	/// </summary>
	public class SimpleTreeNode
	{
		private SnapshotData _value;
		private SimpleTreeNode parent;
		private List<SimpleTreeNode> children = new List<SimpleTreeNode>();

		public SimpleTreeNode(SnapshotData _value) {
			this._value = _value;
		}

		public SimpleTreeNode Parent {
			get {
				return parent;
			}
			set {
				this.parent = value;
			}
		}
		
		public SnapshotData Value {
			get {
				return this._value;
			}
		}
		
		public IEnumerable<SimpleTreeNode> Children {
			get {
				// Returns a copy, so callers cannot change the node's own list through it.
				return new List<SimpleTreeNode>(children);
			}
		}
		
		public void addChild(SimpleTreeNode child) {
			children.Add(child);
			child.Parent = this;
		}
		
		public void removeChild(SimpleTreeNode child) {
			children.Remove(child);
		}
		
		public SimpleTreeNode getChildAtIndex(int index) {
			return children[index];
		}
		
		public override string ToString ()
		{
			// Example: node A with children B and C gives A#BC*; a node without children writes
			// only its value.
			string output = this._value.ToString();

			if (children.Count == 0) {
				return output;
			}
			output += "#";
			for (int i = 0; i < children.Count; i++) {
				output += children[i].ToString();
			}
			output += "*";
			
			return output;
		}
	}
