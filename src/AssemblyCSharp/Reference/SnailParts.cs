using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp.Reference
{
	/// <summary>A catalogue part as BodypartLoader decodes it; the offsets are keyed by SelectedBodypart and may be null.</summary>
	public class SnailParts
	{
		public SelectedPartMode snailpart;
		public int partcode;
		public string name;
		public int price;
		public Dictionary<int, Vector3> positionOffset;
		public Dictionary<int, Vector3> scaleOffset;
		public Dictionary<int, Vector3> rotationOffset;
	}

	public enum SelectedBodypart
	{
		BODY,
		SHELL,
		ANTENNA,
		EYE,
		SKIN,
		CHECKS
	}
}
