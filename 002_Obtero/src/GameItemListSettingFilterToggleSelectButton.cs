/*
 * Wraps a toggle button for one filter type chosen in the inspector. Setup colors it and stores a
 * callback, a tap passes that filter type to the callback if one is set, and isEnabled forwards to
 * the button.
 */
using UnityEngine;
using Beltelio;
using static Obtero.Const;

public class GameItemListSettingFilterToggleSelectButton : MonoBehaviour
{
	public delegate void TapDelegate( FilterType filterType );

	[SerializeField]
	ToggleSelectButton _toggleButton;

	[SerializeField]
	FilterType _filterType;

	TapDelegate _onTap;

	public FilterType filterType
	{
		get
		{
			return _filterType;
		}
	}

	public void Setup( SpriteNameUtil.ColorType colorType, TapDelegate onTap )
	{
		_toggleButton.SetColor( colorType );

		_onTap = onTap;
	}

	public void OnTapFilterButton()
	{
		if( _onTap != null )
		{
			_onTap( _filterType );
		}
	}

	public bool isEnabled
	{
		set
		{
			_toggleButton.isEnabled = value;
		}
	}
}
