/*
 * Wraps one root SimpleTreeNode built from a SnapshotData and prints the whole tree through that
 * root's ToString.
 */
using AssemblyCSharp;

	/// <summary>
	/// Simple tree.
	/// </summary>
	public class SimpleTree
	{
		private SimpleTreeNode root;

		public SimpleTree(SnapshotData rootObject) {
			this.root = new SimpleTreeNode(rootObject);
		}
		
		public SimpleTreeNode Root {
			get {
				return root;
			}
		}

		public override string ToString() {
			return root.ToString();
		}
	}
