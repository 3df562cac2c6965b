/*
 * Header row of a half-inning in the progress list: shows the inning with a half label, the
 * pitcher's name and a weather icon. Its data arrives as a PitcherListItemParam, which SetUp casts
 * from the base param type.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class ProgressPitcherListItem : ListItemBase
{
	[SerializeField] private UILabel _inning;
	[SerializeField] private ShirinkWidthLabel _pitcherName;
	[SerializeField] private UISprite _weatherIcon;
	PitcherListItemParam _itemParam = null;

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		_itemParam = (PitcherListItemParam)listItemParam;
		// The half label depends on inningType: one text for BattingFirst and the other for every
		// other value.
		_inning.text = string.Format("{0}回{1}", _itemParam.inning, _itemParam.inningType == GameInningType.BattingFirst ? "上半場" : "下半場");
		_pitcherName.text = _itemParam.pitcherData.name;

		WeatherAttribute weatherAttribute = WeatherAttribute.None;

		// The weather icon shows the game's weather only when the pitcher's attribute matches it;
		// any mismatch shows None.
		if (_itemParam.weatherAttribute == _itemParam.gameData.weatherAttribute)
		{
			weatherAttribute = _itemParam.gameData.weatherAttribute;
		}

		Weather.SetWeatherIcon(_weatherIcon, weatherAttribute, Weather.IconSize.Chara_44);
	}

	public class PitcherListItemParam : ListItemParam
	{
		public int inning { get; set; }
		public GameInningType inningType { get; set; }
		public GamePlayerData pitcherData { get; set; }
		public GameData gameData { get; set; }
		public WeatherAttribute weatherAttribute { get; set; }

		public PitcherListItemParam(int inning, GameInningType inningType, GamePlayerData pitcher, GameData gameData, WeatherAttribute weatherAttribute,
		                            System.Action<object> onSelect, object val = null)
			: base(val, onSelect)
		{
			this.inning = inning;
			this.inningType = inningType;
			this.pitcherData = pitcher;
			this.gameData = gameData;
			this.weatherAttribute = weatherAttribute;
		}
	}
}
