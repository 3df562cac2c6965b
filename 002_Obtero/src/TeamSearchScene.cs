/*
 * Builds a team search form from master data: a school-name input, a prefecture pull-down whose
 * first entry is a placeholder, and a league pull-down preset to the user's own team league. Init
 * fills both lists and styles the labels. The selection callbacks record the chosen league id and
 * prefecture index and restyle their labels. The search button sends the collected filters to the
 * team service: a non-empty result is stored in the service state before moving to the result
 * scene, and an empty one opens a dialog. Format removes the submit handler that Init adds.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

/// <summary>
/// 対戦チーム検索
/// </summary>
public class TeamSearchScene : SceneRoot {
	[SerializeField]
	private UIInput _schoolNameInput;
	[SerializeField]
	private UILabel _schoolName;
	[SerializeField]
	private PullDownList _prefecturesPullDownList;
	[SerializeField]
	private PullDownList _leaguesPullDownList;
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam;
	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;

	private CharacterSerifScene _characterSerif;
	private List<PrefectureData> _prefectures;
	private List<LeagueMinimumData> _leagues;
	/// <summary>
	/// Both stay null until the user picks from a pull-down. A null league makes the search fall
	/// back to the user's team league, and a null prefecture leaves the prefecture filter unset.
	/// </summary>
	private int? _selectedLeagueId;
	/// <summary>
	/// This is an index into _prefectures, not into the pull-down, which is shifted by one for its
	/// placeholder.
	/// </summary>
	private int? _selectedPrefecture;

	/// <summary>
	/// A label that shows a placeholder or no choice uses this size with _hiddenColor; a label with
	/// a real choice uses _selectSize with _selectColor.
	/// </summary>
	private const int _hiddenSize = 24;
	private const int _selectSize = 28;
	private string _defaultText;

	private Color _hiddenColor = ColorSelector.GetColorByName("txt_pull_down_non_select");
	private Color _selectColor = ColorSelector.GetColorByName("txt_pull_down_select");
    public TeamSearchScene() {}

	public override BgmId bgmId {
		get { return BgmId.Common; }
	}

	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake();
		// The scene file wired the search button's tap.
		WireTaps("OnSearchButtonClick");
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_team_search");
	}

	public override void Init() {
		base.Init();
		_leagues = MasterDataManager.leagues;
		_prefectures = MasterDataManager.prefectures;
		_defaultText = Localization.instance.Get("team_search_input_default_text");

		// Reset so that re-entering the scene does not search with selections from an earlier
		// visit.
		_selectedLeagueId = null;
		_selectedPrefecture = null;
		_schoolNameInput.value = string.Empty;

		int leagueIndex;
		// leagueIndex preselects the user's league in the pull-down and stays 0 when no league id
		// matches.
		var leagueNames = GetLeagueNames(MyUserData.Instance.team.GetLeagueId(), out leagueIndex);
		_leaguesPullDownList.SetUp(leagueNames, leagueIndex, OnSelectLeague);
		_prefecturesPullDownList.SetUp(GetPrefectureNames(), 0, OnSelectPrefecture);

		SetText(_schoolName, _defaultText, _hiddenSize, _hiddenColor);
		SetText(_prefecturesPullDownList.label, _defaultText, _hiddenSize, _hiddenColor);
		var league = MyUserData.Instance.team.GetLeague();
		// The league label starts in the selected style because a league is already preselected,
		// unlike the name and prefecture labels.
		SetText(_leaguesPullDownList.label, league.name, _selectSize, _selectColor);

		_schoolNameInput.onSubmit.Add(new EventDelegate(OnSchoolNameSubmit));
	}

	public override void Format() {
		base.Format();
		// Removes the handler Init added, so a later Init does not register it a second time.
		_schoolNameInput.onSubmit.Clear();
	}

	public override void StartScene() {
		_characterSerif = Singleton<SceneManager>.Instance.GetActiveScene<CharacterSerifScene>();
		_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
		_characterSerif.Appear(Localization.instance.Get("team_search_header_serif"));

		base.StartScene();
	}

	private List<string> GetPrefectureNames() {
		var names = new List<string>();
		// The placeholder goes first, so a pull-down index i above 0 maps to _prefectures[i - 1];
		// with prefectures [A, B], the names become [placeholder, A, B].
		names.Add(_defaultText);
		foreach (var prefecture in _prefectures) {
			names.Add(prefecture.name);
		}
		return names;
	}

	private List<string> GetLeagueNames(int leagueId, out int leagueIndex) {
		var names = new List<string>();
		leagueIndex = 0;
		for(var i = 0; i < _leagues.Count; i++){
			var league = _leagues[i];
			names.Add(league.name);
			// If several leagues share the id, the last match wins.
			if (leagueId == league.id) {
				leagueIndex=  i;
			}
		}
		return names;
	}

	private void OnSchoolNameSubmit() {
		if (string.IsNullOrEmpty(_schoolNameInput.value)) {
			// Passing null keeps the typed text and only switches the size and color between the
			// placeholder and selected styles.
			SetText(_schoolName, null, _hiddenSize, _hiddenColor);
		} else {
			SetText(_schoolName, null, _selectSize, _selectColor);
		}
	}

	private void OnSelectPrefecture(int index) {
		// Index 0 is the placeholder and clears the filter. For example, index 2 stores 1, which
		// the search reads as _prefectures[1].id.
		if (index == 0) {
			_selectedPrefecture = null;
			SetText(_prefecturesPullDownList.label, null, _hiddenSize, _hiddenColor);
		} else {
			_selectedPrefecture = index - 1;
			SetText(_prefecturesPullDownList.label, null, _selectSize, _selectColor);
		}
	}

	private void OnSelectLeague(int index) {
		// The index maps directly to _leagues because the league list has no placeholder entry.
		_selectedLeagueId = _leagues[index].id;
		SetText(_leaguesPullDownList.label, null, _selectSize, _selectColor);
	}

	private void OnSearchButtonClick() {
		var searchData = new TeamSearchData();
		searchData.kana = _schoolNameInput.value;
		// Without a pull-down pick, the search uses the preselected league that the label already
		// shows.
		var leagueId = _selectedLeagueId.HasValue ? _selectedLeagueId.Value : MyUserData.Instance.team.GetLeagueId();
		searchData.leagueId = leagueId;
		if (_selectedPrefecture.HasValue) {
			searchData.prefecture = _prefectures[_selectedPrefecture.Value].id;
		}
		searchData.blockId = null;
		searchData.isTransferable = null;

		// Results reach the next scene through the service state rather than as a scene argument.
		// The result scene is entered only when at least one team came back, and errors go to the
		// system message handler.
		TeamServiceGenerated.New().SearchTeamName(1, searchData.kana, searchData.prefecture, searchData.leagueId, searchData.blockId, searchData.GetSortColumnValue(), searchData.GetSortOrderValue(), searchData.isTransferable, (List<TeamLargeData> teams) => {
			if (teams.Count > 0) {
				searchData.result = teams;
				var state = TeamServiceGenerated.New().GetState();
				state.searchData = searchData;
				Singleton<SceneManager>.Instance.ChangeScene<TeamSearchResultScene>();
			} else {
				var title = Localization.instance.Get("team_search_not_found_title");
				var message = Localization.instance.Get("team_search_not_found_message");
				Dialog(title, message);
			}
		}, (Metadata metadata) => {
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void SetText(UILabel label, string text, int fontSize, Color textColor) {
		// A null text leaves the label's current text in place.
		if (text != null) {
			label.text = text;
		}
		var support = label.GetComponent<BitmapFontLabelSupporter>();
		// Bitmap-font labels are sized through their BitmapFontLabelSupporter; plain labels use
		// fontSize directly.
		if (support == null) {
			label.fontSize = fontSize;
		} else {
			support.SetPixel(fontSize);
		}
		label.color = textColor;
	}

	private void Dialog(string title, string message) {
		DialogWindow.Open(
			title: title,
			body: message,
			buttonParams1: new Button.ButtonParams(Button.CommonButtonSpriteName.Ok)
		);
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab() {
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack() {
		Singleton<SceneManager>.Instance.BackScene();
	}
}
