/*
 * Restricts and checks text in a sibling NGUI UIInput. Start installs Validate as the
 * per-character filter, which drops surrogate halves, control characters and characters the
 * label's font cannot draw. isValid then judges the whole value with a blank check and a length or
 * weighted-width limit.
 */
using UnityEngine;

public class InputValidator: MonoBehaviour
{
	public bool prohibitSpaceOnly = true;
	public int maxWidth;
	public bool useVisualWidth;
	public bool useReturn;

	UIInput _uiInput;

	public UIInput uiInput
	{
		get
		{
			if( _uiInput == null )
			{
				_uiInput = GetComponent<UIInput>();
			}
			return _uiInput;
		}
	}

	public bool isValid
	{
		get
		{
			if( prohibitSpaceOnly )
			{
				if( uiInput.value.Trim().Length < 1 )
				{
					return false;
				}
			}
			// A zero or negative maxWidth means there is no length limit.
			if( maxWidth < 1 )
			{
				return true;
			}

			// Weights are 10 for U+0020–U+024F and U+FF61–U+FF9F, 15 for U+0250–U+10FF, and 20
			// otherwise. The limit is maxWidth*20, so maxWidth counts wide characters. Example:
			// maxWidth 2 allows 40, so four Latin letters pass and five do not.
			if( useVisualWidth )
			{
				int visualWidth = 0;
				char c;
				foreach(var moji in uiInput.value)
				{
					c = moji;
					if( (' ' <= c) && (c <= '\u024F') )
					{
						visualWidth += 10;
					}
					else if( ('\u0250' <= c) && (c <= '\u10FF') )
					{
						visualWidth += 15;
					}
					else if( ('\uFF61' <= c) && (c <= '\uFF9F') )
					{
						visualWidth += 10;
					}
					else 
					{
						visualWidth += 20;
					}
				}
				return visualWidth <= maxWidth * 20;
			}
			else
			{
				return (uiInput.value.Length <= maxWidth);
			}
		}
	}

	void Start ()
	{
		uiInput.onValidate = Validate;
	}

	public char Validate (string text, int charIndex, char nextChar)
	{
		if( (('\uD800' <= nextChar) && (nextChar <= '\uDFFF')) || // サロゲートペア
			((('\0' <= nextChar) && (nextChar <= '\x001F')) || !HasCharacter( nextChar )) // 空文字扱いの制御文字で始まるもの(改行とか) または ビットマップフォントに無い文字
			)
		{
			// Returning '\0' rejects the character. With useReturn, newline and carriage return
			// are let through even though they are control characters.
			if( useReturn )
			{
				if( nextChar == '\n' || nextChar == '\r' )
				{
					return nextChar;
				}
			}
			return '\0';
		}

		return nextChar;
	}

	bool HasCharacter( char c )
	{
		// With no label or font every character counts as missing, so Validate rejects all input
		// except allowed returns.
		if( uiInput.label == null )
		{
			return false;
		}

		if( uiInput.label.trueTypeFont != null )
		{
			return uiInput.label.trueTypeFont.HasCharacter( c );
		}
		else if( ( uiInput.label.bitmapFont != null ) && ( uiInput.label.bitmapFont.bmFont != null ) )
		{
			return ( uiInput.label.bitmapFont.bmFont.GetGlyph( c ) != null ); 
		}
		else
		{
			return false; 
		}
	}
}
