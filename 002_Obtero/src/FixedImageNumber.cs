using UnityEngine;

/// <summary>
/// 係数をリソース差し替えで表現する。
/// 画像固定で直接変更して回転起動数バナーぐらいしか使わないで使用するクラス
/// 係数の画像の左側に対称を揃えたり（FixedNumberTween使用時はFixedNumberTween以外で使わないように）
/// などはスプライトのPivotを利用する
/// </summary>
public class FixedImageNumber : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// 画像表示に使われるコンテナ
	/// コンテナは右から左へ順に呼んでいく
	/// </summary>
	[SerializeField]
	private UISprite[] _numbers;

	/// <summary>
	/// スプライト名の前部分
	/// </summary>
	[SerializeField]
	private string _prefix;

	/// <summary>
	/// 色を変更させたいUIWidget
	/// </summary>
	[SerializeField]
	private UISprite[] _addingColorObjects;

	/// <summary>
	/// 数値セット long
	/// </summary>
	/// <param name="number"></param>
	public void Set( long number )
	{
		string format = number.ToString();
		Set( format );
	}

	/// <summary>
	/// 数値セット string
	/// </summary>
	/// <param name="format"></param>
	public void Set( string format )
	{
		Clear();

		int formatLength = format.Length;
		int containerLength = _numbers.Length;

		// Digits fill from the right; with 5 sprites and "42", only the last two sprites are set
		// and the rest stay empty from Clear.
		for( int i = 1, imax = Mathf.Min( formatLength, containerLength ); i <= imax; ++i )
		{
			char value = format[ formatLength - i ];
			UISprite container = _numbers[ containerLength - i ];
			container.spriteName = _prefix + value;
			// Resizes each sprite to its image so digits of different widths show at native size.
			container.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 指定したものと同じ数値にする
	/// </summary>
	/// <param name="nameBody"></param>
	public void SetSpecifiedToAll( string nameBody )
	{
		// Null or empty input returns early and leaves the current display as it is.
		if( string.IsNullOrEmpty( nameBody ) )
		{
			return;
		}
		
		Clear();
		
		foreach( UISprite container in _numbers )
		{
			container.spriteName = _prefix + nameBody;
		}
	}

	/// <summary>
	/// 色を変更させる
	/// </summary>
	/// <param name="color"></param>
	public void SetColor( Color color )
	{
		foreach( UISprite container in _numbers )
		{
			container.color = color;
		}

		foreach( UISprite widget in _addingColorObjects )
		{
			widget.color = color;
		}
	}

	/// <summary>
	/// 表記を空にする
	/// </summary>
	public void Clear()
	{
		foreach( UISprite container in _numbers )
		{
			container.spriteName = string.Empty;
		}
	}
}
