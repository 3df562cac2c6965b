// Stand-in for NGUI (outside code that can't be had here): a label keeps its text, font and style; sizes that follow the text are estimated from the font size.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] string mText = "";
	int mFontSize = 16;
	int mSpacingX = 0;
	int mSpacingY = 0;
	Overflow mOverflow = Overflow.ShrinkContent;
	UIFont mFont;
	Font mTrueTypeFont;

	public Color effectColor = Color.black;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public bool supportEncoding = true;

	public string text
	{
		get { return mText; }
		set
		{
			string val = value ?? "";
			if (mText == val) return;
			mText = val;
			mChanged = true;
			FitSize();
		}
	}

	public string processedText { get { return mText; } }

	public int fontSize
	{
		get { return mFontSize; }
		set { if (mFontSize != value) { mFontSize = value; mChanged = true; FitSize(); } }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { if (mSpacingX != value) { mSpacingX = value; mChanged = true; FitSize(); } }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { if (mSpacingY != value) { mSpacingY = value; mChanged = true; FitSize(); } }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; mChanged = true; FitSize(); } }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { if (mFont != value) { mFont = value; mChanged = true; } }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { if (mTrueTypeFont != value) { mTrueTypeFont = value; mChanged = true; } }
	}

	// The label's rectangle in its own space.
	public Bounds CalculateBounds()
	{
		Vector4 d = drawingDimensions;
		Bounds b = new Bounds(new Vector3(d.x, d.y, 0f), Vector3.zero);
		b.Encapsulate(new Vector3(d.z, d.w, 0f));
		return b;
	}

	// Takes the size the text needs on one line per line break.
	public void AssumeNaturalSize()
	{
		Vector2 size = PrintedSize(0);
		width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}

	public override void MakePixelPerfect()
	{
		if (mOverflow == Overflow.ResizeFreely) AssumeNaturalSize();
	}

	void FitSize()
	{
		if (mOverflow == Overflow.ResizeFreely)
		{
			AssumeNaturalSize();
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			height = Mathf.CeilToInt(PrintedSize(width).y);
		}
	}

	// Estimated printed size: a full-width character is as wide as the font size, a narrow one half as wide;
	// lines break at '\n' and, when wrapWidth is above 0, where a line would pass it.
	Vector2 PrintedSize(int wrapWidth)
	{
		float maxWidth = 0f;
		int lines = 1;
		float lineWidth = 0f;
		foreach (char c in mText)
		{
			if (c == '\n')
			{
				maxWidth = Mathf.Max(maxWidth, lineWidth);
				lineWidth = 0f;
				lines++;
				continue;
			}
			if (c == '\r') continue;
			float w = (c < 0x2E80 || (c >= 0xFF61 && c <= 0xFF9F) ? mFontSize * 0.5f : mFontSize) + mSpacingX;
			if (wrapWidth > 0 && lineWidth > 0f && lineWidth + w > wrapWidth)
			{
				maxWidth = Mathf.Max(maxWidth, lineWidth);
				lineWidth = 0f;
				lines++;
			}
			lineWidth += w;
		}
		maxWidth = Mathf.Max(maxWidth, lineWidth);
		return new Vector2(maxWidth, lines * mFontSize + (lines - 1) * mSpacingY);
	}
}
