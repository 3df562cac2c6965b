/*
 * Static helpers that map a WeatherAttribute to a localized name and to sprite names for several
 * icon sizes, and apply them to NGUI labels and sprites. Every icon lookup first passes the
 * attribute through the Enable_Revive_Weather feature switch. With the switch off, the attribute
 * becomes None, the name lookup yields an empty string, and SetWeatherIcon hides the sprite.
 * Unknown attributes and unknown sizes also yield the empty string.
 */
using UnityEngine;
using static Obtero.Const;

public class Weather
{
	public enum IconSize
	{
		Little,         // 40px
		Normal,			// 60px
		Game,			// anchor
		Chara_34 = 10,	// chara情報 34px
		Chara_44 = 11,	// chara情報 44px
		Chara_60 = 12,	// chara情報 60px
		Item_30 = 20,	// item情報 30px
		Item_60 = 21	// item情報 60px
	}
	
	public static void SetWeatherName(UILabel label, WeatherAttribute attr)
	{
		if (label == null)
		{
			return;
		}
		label.text = GetWeatherName(attr);
	}
	
	/// <summary>
	/// Unlike the icon lookups, the name is not filtered by the feature switch.
	/// </summary>
	public static string GetWeatherName(WeatherAttribute attr)
	{
		switch(attr)
		{
		case WeatherAttribute.Sunny:
			return Localization.instance.Get("weather_sunny");
		case WeatherAttribute.Rainy:
			return Localization.instance.Get("weather_rainy");
		case WeatherAttribute.Cloudy:
			return Localization.instance.Get("weather_couldy");
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// The raw int is cast with no range check. A value matching no weather falls to the empty
	/// name, so the icon is hidden.
	/// </summary>
	public static void SetWeatherIcon(UISprite icon, int type, IconSize sizeType)
	{
		SetWeatherIcon(icon, (WeatherAttribute)type, sizeType);
	}
	
	public static void SetWeatherIcon(UISprite icon, WeatherAttribute attr, IconSize sizeType)
	{
		if (icon == null)
		{
			return;
		}

		string spriteName = GetIconName(attr, sizeType);
		// An empty name hides the icon's GameObject rather than clearing its sprite.
		if (spriteName == string.Empty)
		{
			icon.gameObject.SetActive(false);
			return;
		}

		icon.gameObject.SetActive(true);
		icon.spriteName = spriteName;
		
		// The scale is saved before MakePixelPerfect and put back afterwards, so only the widget
		// size follows the sprite.
		Vector3 oldscale = icon.transform.localScale;
		
		icon.MakePixelPerfect();
		
		icon.transform.localScale = oldscale;
	}
	
	public static string GetIconName(WeatherAttribute attr, IconSize iconType)
	{
		// With the switch off, the attribute is None, and each size's lookup returns the empty
		// string.
		attr = GetFeatureSwitchAppliedValue(attr);

		switch (iconType)
		{
		case IconSize.Little:
			return GetLittleIconName(attr);
		case IconSize.Normal:
			return GetNormalIconName(attr);
		case IconSize.Game:
			return GetGameIconName(attr);
		case IconSize.Chara_34:
			// For example, Sunny at Chara_44 gives "icon_sun_chara_size_44px".
			return GetCharactorWeatherIconName(attr, 34);
		case IconSize.Chara_44:
			return GetCharactorWeatherIconName(attr, 44);
		case IconSize.Chara_60:
			return GetCharactorWeatherIconName(attr, 60);
		case IconSize.Item_30:
			// For example, Rainy at Item_30 gives "icon_rain_item_size_30px".
			return GetItemWeatherIconName(attr, 30);
		case IconSize.Item_60:
			return GetItemWeatherIconName(attr, 60);
		default:
			return string.Empty;
		}
	}
	
	private static string GetLittleIconName(WeatherAttribute attr)
	{
		switch (attr)
		{
		case WeatherAttribute.Sunny:
			return "icon_sun_size_40px";
		case WeatherAttribute.Cloudy:
			return "icon_cloudy_size_40px";
		case WeatherAttribute.Rainy:
			return "icon_rain_size_40px";
		default:
			return string.Empty;
		}
	}
	
	private static string GetNormalIconName(WeatherAttribute attr)
	{
		switch (attr)
		{
		case WeatherAttribute.Sunny:
			return "icon_sun_size_60px";
		case WeatherAttribute.Cloudy:
			return "icon_cloudy_size_60px";
		case WeatherAttribute.Rainy:
			return "icon_rain_size_60px";
		default:
			return string.Empty;
		}
	}
	
	private static string GetGameIconName(WeatherAttribute attr)
	{
		switch(attr)
		{
		case WeatherAttribute.Sunny:
			return "icon_sun";
		case WeatherAttribute.Cloudy:
			return "icon_cloud";
		case WeatherAttribute.Rainy:
			return "icon_rain";
		default:
			return string.Empty;
		}
	}

	private static string GetCharactorWeatherIconName(WeatherAttribute attr, int pxSize)
	{
		switch (attr)
		{
		case WeatherAttribute.Sunny:
			return "icon_sun_chara_size_" + pxSize + "px";
		case WeatherAttribute.Rainy:
			return "icon_rain_chara_size_" + pxSize + "px";
		case WeatherAttribute.Cloudy:
			return "icon_cloud_chara_size_" + pxSize + "px";
		default:
			return string.Empty;
		}
	}

	private static string GetItemWeatherIconName(WeatherAttribute attr, int pxSize)
	{
		switch (attr)
		{
		case WeatherAttribute.Sunny:
			return "icon_sun_item_size_" + pxSize + "px";
		case WeatherAttribute.Rainy:
			return "icon_rain_item_size_" + pxSize + "px";
		case WeatherAttribute.Cloudy:
			return "icon_cloud_item_size_" + pxSize + "px";
		default:
			return string.Empty;
		}
	}
	
	
	/// <summary>
	/// 機能SW が無効の場合、天気属性を返さない
	/// </summary>
	public static WeatherAttribute GetFeatureSwitchAppliedValue(WeatherAttribute attr)
	{
		if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Obtero.Logic.ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			return attr;
		}
		else
		{
			return WeatherAttribute.None;
		}
	}

	/// <summary>
	/// 機能SWが無効の場合、天気属性を返さない
	/// </summary>
	public static Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute GetGachaWeatherAttribute(Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute attr)
	{
		if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Obtero.Logic.ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			return attr;
		}
		else
		{
			return Obtero.Models.Data.GachaGroupData.GachaWeatherAttribute.None;
		}
	}

	/// <summary>
	/// 天気のブースト表示を行う
	/// </summary>
	/// <remarks>
	/// 表示するかどうかは、機能SWにより制御される。
	/// </remarks>
	public static void SetWeatherBoostedIcon(UISprite sprite, bool show)
	{
		if (sprite == null) { return; }
		// With the switch off, the boost sprite is hidden whatever show says.
		if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Obtero.Logic.ApplicationLogic.GameFunction.Enable_Revive_Weather))
		{
			sprite.gameObject.SetActive(show);
		}
		else
		{
			sprite.gameObject.SetActive(false);
		}
	}
}
