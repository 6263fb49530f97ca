using AssemblyCSharp;
using AssemblyCSharp.UVUtils;

/// <summary>
/// A three-state button whose looks are atlas images. An unclickable button keeps its normal look
/// but ignores clicks.
/// </summary>
public class ThreeStateUVButton : BaseThreeStateButton
{
	public AtlasImagePosition normalImage;
	public AtlasImagePosition clickedImage;
	public AtlasImagePosition disabledImage;
	public bool clickable = true;

	protected override bool canClick()
	{
		return clickable && base.canClick();
	}

	protected override void showState(ButtonState state)
	{
		apply(state);
	}

	public void Refresh()
	{
		apply(pressed ? ButtonState.Clicked : ButtonState);
	}

	private void apply(ButtonState state)
	{
		AtlasImagePosition image = state == ButtonState.Disabled ? disabledImage : state == ButtonState.Clicked ? clickedImage : normalImage;
		if (image == null) image = normalImage;
		if (image == null) return;
		UVSetter.SetUVs(gameObject, image);
	}
}
