/*
 * Shows a 0–1 gauge value by resizing a texture's width against a maximum width; the value is
 * derived from the current width on first read, or set and applied through UpdateBarWidth.
 */
using UnityEngine;

/// <summary>
/// Gauge Texture.
/// 基本snapに対して width をガタガタ合わせ、gaugeValueを合わせます
/// 
/// 使用例：HPゲージ
/// 使用例：enegeyゲージ
/// </summary>
public class TextureGauge : Beltelio.Scene.BaseScript 
{
	[SerializeField]
	UITexture	_texture;

	bool		_initSetGaugeValue = false;

	[SerializeField,Range( 2, 1000 ) ]
	int			_gaugeMaxWidth = 100;
	
	float		_gaugeValue = 1.0f;
	public float gaugeValue
	{
		get
		{
			if( !_initSetGaugeValue )
			{
				// Example: a width of 50 with a max of 100 gives 0.5; wider textures clamp to 1.
				_gaugeValue = Mathf.Clamp01( ( float )_texture.width / _gaugeMaxWidth );
				_initSetGaugeValue = true;
			}
			
			return _gaugeValue;
		}

		set
		{
			var	value2 = Mathf.Clamp( value, 0, 1 );
			
			// 初期設定がまだなら必ず初期設定したいので、その場合は更新を行う
			if( !_initSetGaugeValue || _gaugeValue != value2 ) 
			{
				UpdateBarWidth( value2 );
			}
		}		
	}

	
	public void ForceUpdate( float value )
	{
		var value2 = Mathf.Clamp01( value );
		UpdateBarWidth( value2 );
	}
	
	void UpdateBarWidth( float value )
	{	
		_initSetGaugeValue = true;
		_gaugeValue = value;

		// Flooring means 0.456 of 100 becomes 45; a zero width also hides the texture.
		int barWidth = Mathf.FloorToInt( _gaugeMaxWidth * _gaugeValue );
		_texture.enabled = barWidth == 0 ? false : true;
		_texture.width = barWidth;
	}	
}
