/*
 * Button states, snail gait animations, and where a released pointer lay.
 */
namespace AssemblyCSharp
{
	public enum ButtonState
	{
		Enabled,
		Disabled,
		Clicked
	}

	public enum AnimationType
	{
		WALK,
		RUN,
		SPRINT
	}

	public enum MouseUpPosition
	{
		Inside,
		Outside
	}
}
