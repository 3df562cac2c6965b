/*
 * One scorebook row in the progress list: the batter's name, the play result, out lamps, base
 * runners, batting order and weather, plus a skill button that opens a skill dialog. ProgressList
 * fills the row through a ScorebookListItemParam. The tap handler reads the param that SetUp
 * saved, so SetUp must run before the button is used.
 */
using UnityEngine;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class ProgressScoreBookListItem : ProgressBaseListItem
{
	[SerializeField] private UIDragScrollView _scrollview;
	[SerializeField] private ShirinkWidthLabel _name;
	[SerializeField] private GameResultIcon _resultIcon;
	[SerializeField] private UISprite[] _outCounts = new UISprite[3];
	[SerializeField] private UISprite[] _runners = new UISprite[3];
	[SerializeField] private Button _skillButton;
	[SerializeField] private UISprite _orderSprite;
	[SerializeField] private NumberImage _order;
	[SerializeField] private UISprite _weatherIcon;
	ScorebookListItemParam _itemParam = null;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired
		WireTaps(new GameObject[] { _skillButton.gameObject }, new string[] { "OnTapSkillButton" });
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		_itemParam = (ScorebookListItemParam)listItemParam;
		_name.text = _itemParam.gamePlayeData.name;
		_resultIcon.SetUp(_itemParam.scorebook.result);

		for (int i = 0; i < 3; i++)
		{
			// as the prefab filled: the three out lamps and the three bases' runners
			if (_outCounts[i] == null) _outCounts[i] = NGUITools.AddChild<UISprite>(gameObject);
			if (_runners[i] == null) _runners[i] = NGUITools.AddChild<UISprite>(gameObject);
			// Lamp i shows when outCount exceeds i, e.g. outCount 2 lights lamps 0 and 1. Runner i
			// shows when runners[i] is above 0, so runners needs at least three entries.
			_outCounts[i].gameObject.SetActive(_itemParam.scorebook.outCount > i);
			_runners[i].gameObject.SetActive(_itemParam.scorebook.runners[i] > 0);
		}

		_scrollview.scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		_skillButton.IsEnabled = _itemParam.scorebook.skill.Count > 0 ? true : false;
		// Red marks an entry whose half matches the detail's identity half; blue marks the other
		// side.
		_orderSprite.color = _itemParam.isIdentity ? Color.red : Color.blue;
		// orderNum is zero-based, so 0 shows as 1.
		_order.SetNumber(_itemParam.scorebook.orderNum + 1);

		WeatherAttribute weatherAttribute = WeatherAttribute.None;

		// Same rule as the pitcher row: the game's weather shows only when the batter's attribute
		// matches it, otherwise None.
		if (_itemParam.scorebook.batterWeatherAttribute == _itemParam.gameData.weatherAttribute)
		{
			weatherAttribute = _itemParam.gameData.weatherAttribute;
		}

		Weather.SetWeatherIcon(_weatherIcon, weatherAttribute, Weather.IconSize.Chara_44);
	}

	public void OnTapSkillButton()
	{
		// The dialog gets this row's scorebook, inning and half from _itemParam.
		GameResultSkillDialogWindow.DialogParam _dialogParam = new GameResultSkillDialogWindow.DialogParam();
		_dialogParam.scorebook = _itemParam.scorebook;
		_dialogParam.inning = _itemParam.inning;
		_dialogParam.inningType = _itemParam.inningType;

		Beltelio.Singleton<SceneManager>.Instance.AddScene<GameResultSkillDialogWindow>(null, _dialogParam, false);
	}

	public class ScorebookListItemParam : ListItemParam
	{
		public ScorebookData scorebook { get; set; }
		public GamePlayerData gamePlayeData { get; set; }
		public GameTeamData teamData { get; set; }
		public int inning { get; set; }
		public GameInningType inningType { get; set; }
		public GameData gameData { get; set; }
		public bool isIdentity { get; set; }

		/// <summary>
		/// The defaults give inning 1, BattingFirst, isIdentity true and no gameData; SetUp reads
		/// gameData.weatherAttribute, so a param passed to SetUp needs gameData.
		/// </summary>
		public ScorebookListItemParam(ScorebookData scorebookData, GamePlayerData gamePlayerData, GameTeamData teamData,
		                        int inning = 1, GameInningType inningType = GameInningType.BattingFirst, bool isIdentity = true,
		                        GameData gameData = null, System.Action<object> onSelect = null, object val = null)
			: base(val, onSelect)
		{
			this.scorebook = scorebookData;
			this.gamePlayeData = gamePlayerData;
			this.teamData = teamData;
			this.inning = inning;
			this.inningType = inningType;
			this.isIdentity = isIdentity;
			this.gameData = gameData;
		}
	}
}
