/*
 * Records a Transform's name, world position and rotation, and local position and rotation. It
 * writes either pair back to a GameObject and converts itself to and from a bracketed text form.
 */
using System;
using UnityEngine;

	/// <summary>
	/// Snapshot data.
	/// </summary>
	public class SnapshotData
	{
		public SnapshotData (Transform t) {
			GameObjectName = t.gameObject.name;
			Position = t.position;
			Rotation = t.rotation;
			LocalPosition = t.localPosition;
			LocalRotation = t.localRotation;
		}
		
		/// <summary>
		/// Parses the text that ToString writes. It removes the brackets, splits the fields on ';',
		/// strips spaces and parentheses from the four numeric fields, then splits each on ','.
		/// Example: [n;(1,2,3);(0,0,0,1);(0,0,0);(0,0,0,1)] gives name n and position (1,2,3).
		/// </summary>
		public SnapshotData(string s) {
			string noBrackets = s.Replace("[", string.Empty);
			noBrackets = noBrackets.Replace("]", string.Empty);
			
			string[] split = noBrackets.Split(';');
			GameObjectName = split[0];
			for (int i = 1; i < 5; i++) {
				split[i] = split[i].Replace(" ", string.Empty);
				split[i] = split[i].Replace("(", string.Empty);
				split[i] = split[i].Replace(")", string.Empty);
			}
			
			string[] temp = split[1].Split(',');
			Position = new Vector3(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
			
			temp = split[2].Split(',');
			Rotation = new Quaternion(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]), float.Parse(temp[3]));
			
			temp = split[3].Split(',');
			LocalPosition = new Vector3(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]));
			
			temp = split[4].Split(',');
			LocalRotation = new Quaternion(float.Parse(temp[0]), float.Parse(temp[1]), float.Parse(temp[2]), float.Parse(temp[3]));
		}
		
		public string GameObjectName {
			get;
			set;
		}
		
		public Vector3 Position {
			get;
			set;
		}
		
		public Quaternion Rotation {
			get;
			set;
		}
		
		public Vector3 LocalPosition {
			get;
			set;
		}
		
		public Quaternion LocalRotation {
			get;
			set;
		}
		
		/// <summary>
		/// Restores only the local pair, relative to the object's current parent.
		/// </summary>
		public void restoreLocalData(GameObject go) {
			go.transform.localPosition = this.LocalPosition;
			go.transform.localRotation = this.LocalRotation;
		}
		
		/// <summary>
		/// Restores only the world pair, whatever the object's parent is.
		/// </summary>
		public void restoreGlobalData(GameObject go) {
			go.transform.position = this.Position;
			go.transform.rotation = this.Rotation;
		}
		
		public override string ToString ()
		{
			// Spaces are removed, including those in the object name, so a parsed name can differ
			// from the original name.
			// "R" keeps every digit, so a parsed snapshot has the same values.
			return string.Format("[{0};{1};{2};{3};{4}]", GameObjectName, Position.ToString("R"), Rotation.ToString("R"), LocalPosition.ToString("R"), LocalRotation.ToString("R")).Replace(" ", string.Empty);
		}
	}
