using System;

namespace AssemblyCSharp.UVUtils
{
	/// <summary>A pixel rectangle of a texture atlas, origin at the top left.</summary>
	[Serializable]
	public class AtlasImagePosition
	{
		public float XPos;
		public float YPos;
		public float Width;
		public float Height;
	}
}
