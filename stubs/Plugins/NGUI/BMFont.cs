// Stand-in for NGUI (outside code that can't be had here): a bitmap font's glyph table.
using System.Collections.Generic;

public class BMFont
{
	readonly Dictionary<int, BMGlyph> mGlyphs = new Dictionary<int, BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		BMGlyph glyph;
		return mGlyphs.TryGetValue(index, out glyph) ? glyph : null;
	}
}

public class BMGlyph
{
}
