/*
 * Maps a gacha weather attribute to a sprite name on one UISprite. None and any unlisted value
 * show "none", and the call does nothing if no sprite is assigned.
 */
using UnityEngine;
using Obtero.Models.Data;
using static Obtero.Const;

public class GachaWeatherTypeDisplay : MonoBehaviour
{
	[SerializeField]
	private UISprite _gachaWeatherTypeSprite;

	public void SetSprite(GachaGroupData.GachaWeatherAttribute attr)
	{
		if (_gachaWeatherTypeSprite == null)
			return;

		switch (attr)
		{
			case GachaGroupData.GachaWeatherAttribute.Sunny:
				_gachaWeatherTypeSprite.spriteName = "sun";
				break;
			case GachaGroupData.GachaWeatherAttribute.Rainy:
				_gachaWeatherTypeSprite.spriteName = "rain";
				break;
			case GachaGroupData.GachaWeatherAttribute.Cloudy:
				_gachaWeatherTypeSprite.spriteName = "cloud";
				break;
			case GachaGroupData.GachaWeatherAttribute.All:
				_gachaWeatherTypeSprite.spriteName = "all";
				break;
			default:
				_gachaWeatherTypeSprite.spriteName = "none";
				break;
		}
	}
}
