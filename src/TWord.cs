using System.Collections.Generic;
using System.Text;

/// <summary>A run of glyphs between spaces; its width is its glyph count.</summary>
public class TWord
{
	public List<TCharacter> Characters = new List<TCharacter>();

	public float Width {
		get { return Characters.Count; }
	}

	/// <summary>Splits on spaces, dropping them and empty runs, so every word has a first glyph.</summary>
	public static List<TWord> splitToWords(List<TCharacter> characters)
	{
		List<TWord> words = new List<TWord>();
		TWord current = new TWord();
		foreach (TCharacter c in characters) {
			if (c.ToString() == " ") {
				if (current.Characters.Count > 0) words.Add(current);
				current = new TWord();
			} else {
				current.Characters.Add(c);
			}
		}
		if (current.Characters.Count > 0) words.Add(current);
		return words;
	}

	public void TrimStart()
	{
		while (Characters.Count > 0 && char.IsWhiteSpace(Characters[0].ToString()[0])) {
			Characters.RemoveAt(0);
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (TCharacter c in Characters) sb.Append(c.ToString());
		return sb.ToString();
	}
}
