/// <summary>A glyph of a label; every glyph is one unit wide.</summary>
public class TCharacter
{
	private readonly char character;
	public TFontType FontType;
	public string MeshBuilderId;

	public TCharacter(char character, TFontType fontType, string meshBuilderId)
	{
		this.character = character;
		FontType = fontType;
		MeshBuilderId = meshBuilderId;
	}

	public override string ToString()
	{
		return character.ToString();
	}
}
