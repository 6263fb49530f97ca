/*
 * Bundles one touch for handlers: the raw Touch plus finger, position, taps, phase.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class TouchInfo
	{
		public Touch originalTouch;
		public int fingerId;
		public Vector2 position;
		public int tapCount;
		public TouchPhase phase;
		public MouseUpPosition touchUpRelativePosition;
	}
}
