/*
 * Fits one line of UILabel text across a fixed width taken from _scale.x. The text setter stores
 * the string and calls Apply. Apply shrinks the label horizontally if its one-line bounds are too
 * wide, then spreads any leftover width as equal letter spacing. Awake must run first, because
 * Apply returns early while _label is null.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class SpacingLabel : MonoBehaviour
{
	#region メンバ
	[SerializeField]
	private Vector2 _scale;

	private UILabel _label;

	private string _text = string.Empty;
	#endregion

	#region Unityイベント
	private void Awake()
	{
		_label = gameObject.GetComponent<UILabel>();
		_label.text = _text;

		// あらかじめテキストが設定されていたら整形して呼ばれるように。
		if (_text.Length > 0)
		{
			Apply();
		}
	}
	#endregion

	#region プロパティ
	public string text
	{
		get { return _text; }
		set 
		{
			if (_label != null)
				_label.text = value;
			_text = value;

			Apply();
		}
	}
	#endregion

	#region 関数
	[ContextMenu("Execute")]
	private void Apply ()
	{
		if (_label == null)
		{
			return;
		}

		float sheetWidth = _scale.x;
		int fontSize = _label.fontSize;
		int textLength = _label.text.Length;

		// (2文字のとき、少し調整。)
		if (textLength <= 2)
		{
			// Texts of two or fewer characters fill only 90% of the width, so a width of 200
			// becomes 180.
			sheetWidth = sheetWidth * 0.9f;
		}

		_label.transform.localScale = Vector3.one;
		_label.spacingX = 0;
		_label.overflowMethod = UILabel.Overflow.ResizeFreely;

		// すべて一列に配置したときの大きさを取得して、必要なら文字を縮小する。
		Bounds bounds = _label.CalculateBounds();
		if (bounds.size.x > sheetWidth)
		{
			_label.transform.localScale = new Vector3(sheetWidth / bounds.size.x, 1f, 1f);
		}
		else
		{
			_label.transform.localScale = Vector3.one;
		}

		// 文字をシートに収めるためにspacingXを設定する。文字数が1文字よりおおきいとき。
		float letterWidth = _label.transform.localScale.x * fontSize;
		if (textLength * letterWidth < sheetWidth && textLength > 1)
		{
			// Spare width is split across the gaps between letters: with width 200, font size 20,
			// 4 letters and scale 1, the spacing is (200 - 80) / 3 = 40.
			_label.spacingX = (int)((sheetWidth - (letterWidth * textLength)) / ((float)(textLength - 1)));
		}
		else
		{
			_label.spacingX = 0;
		}
	}
	#endregion
}
