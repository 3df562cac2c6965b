/*
 * Vertical counterpart of the width fitter. The text setter puts each character on its own line.
 * Apply then fits that column into the height _scale.y: it squashes the label's y scale when the
 * column is too tall, then widens line spacing from _defaultSpacingY up to at most _maxSpacingY.
 * _text keeps the original string without the inserted line breaks, so Apply counts characters,
 * not lines.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class SpacingLabelV : MonoBehaviour
{
	#region メンバ
	private UILabel _label;

	[SerializeField]
	private Vector2 _scale = Vector2.zero;

	[SerializeField]
	private int _defaultSpacingY = -10;

	[SerializeField]
	private int _maxSpacingY = 40;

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
			// Goes through the setter rather than calling Apply alone, so the newline-separated
			// form reaches the label.
			text = _text;
		}
	}
	#endregion

	#region プロパティ
	public string text
	{
		get { return _text; }
		set
		{
			string newText = string.Empty;
			for (int i = 0; i < value.Length; i++)
			{
				// A newline goes before every character but the first, so "abc" becomes "a\nb\nc",
				// and an empty value stays empty.
				if (newText != string.Empty)
				{
					newText += "\n";
				}
				newText += value.Substring(i, 1);
			}

			if (_label != null)
			{
				_label.text = newText;
			}
			_text = value;

			Apply();
		}
	}
	#endregion

	#region 関数
	[ContextMenu("Execute")]
	private void Apply()
	{
		if (_label == null)
		{
			return;
		}

		float sheetHeight = _scale.y;
		int fontSize = _label.fontSize;
		int textLength = _text.Length;

		_label.transform.localScale = Vector3.one;
		_label.spacingY = _defaultSpacingY;
		_label.overflowMethod = UILabel.Overflow.ResizeFreely;

		// すべて一列に配置したときの大きさを取得して、必要なら文字を縮小する
		Bounds bounds = _label.CalculateBounds();
		if (bounds.size.y > sheetHeight)
		{
			//文字が正方形でなければ、ここの1が変わる
			_label.transform.localScale = new Vector3(1f, sheetHeight / bounds.size.y, 1f);
		}
		else
		{
			_label.transform.localScale = Vector3.one;
		}

		float letterHeight =_label.transform.localScale.y * fontSize;
		// 文字をシートに収めるためにspacingYを設定する。文字数が1文字よりおおきいとき。
		if (textLength * letterHeight < sheetHeight && textLength > 1)
		{
			// With height 300, font size 20, scale 1 and 5 characters, the gap is (300 - 100) / 4
			// = 50; adding -10 gives 40, which the default _maxSpacingY of 40 allows.
			_label.spacingY = Mathf.Min(_maxSpacingY, (int)((sheetHeight - (letterHeight * textLength)) / ((float)(textLength - 1))) + _defaultSpacingY);
		}
		else
		{
			_label.spacingY = _defaultSpacingY;
		}
	}
	#endregion
}
