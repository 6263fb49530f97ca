using UnityEngine;

/// <summary>A radio option that shows its clicked material when selected and its normal one otherwise.</summary>
public class RadioButtonGroupButtonMaterial : BaseRadioButtonGroup
{
	public Material normalImage;
	public Material clickedImage;
	public Material disabledImage;

	protected override void showSelected(bool isSelected)
	{
		Material m = isSelected ? clickedImage : normalImage;
		if (m != null && renderer != null) renderer.material = m;
	}
}
