/*
 * Collects team search criteria for the league chosen earlier, a name text and an optional block,
 * and runs the first page of the search. A non-empty result is stored with its criteria in the
 * team state and the result scene opens and reads it; an empty one only opens a dialog. Labels are
 * drawn small and in the unselected colour while unset and larger in the select colour once a
 * value is given. The block pull-down puts a placeholder entry at index 0, so its indexes run one
 * ahead of _blockDatas.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class LeagueChangeSearchTeamScene : LeagueChangeSceneBase {

    [SerializeField] private UIInput _schoolNameInput;
    [SerializeField] private UILabel _schoolName;
    [SerializeField] private PullDownList _blockPullDownList;
    [SerializeField] private UILabel _leagueNameLabel;

    /// <summary>
    /// Blocks of the selected league, in the order the pull-down shows them after its first entry.
    /// </summary>
    private List<BlockMinimumData> _blockDatas = new List<BlockMinimumData>();

    /// <summary>
    /// Index into _blockDatas, or null when no block is chosen and the search covers the whole
    /// league.
    /// </summary>
    private int? _selectedBlock;

    /// <summary>
    /// Style for unset fields; the select colour below marks fields that hold a value.
    /// </summary>
    readonly Color _hiddenColor = ColorSelector.GetColorByName("txt_pull_down_non_select");
    readonly Color _selectColor = ColorSelector.GetColorByName("txt_pull_down_select");

    string _defaultText = string.Empty;

    const int _hiddenSize = 24;
    const int _selectSize = 28;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnSearchButtonClick");
    }

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_team_search");
	}

	public override void Init() {
        base.Init();

        _blockDatas = MasterDataManager.GetBlockDataList(TeamServiceGenerated.New().GetState().selectedLeagueId);

        // _defaultText must be set before GetBlockNames, which uses it as the first pull-down
        // entry.
        _defaultText = Localization.instance.Get("team_search_input_default_text");

        _selectedBlock = null;

        _schoolNameInput.value = string.Empty;
        // Starts on index 0, the no-block entry.
        _blockPullDownList.SetUp(GetBlockNames(), 0, OnSelectBlock);

        SetText(_schoolName, _defaultText, _hiddenSize, _hiddenColor);
        SetText(_blockPullDownList.label, _defaultText, _hiddenSize, _hiddenColor);

        _leagueNameLabel.text = MasterDataManager.GetLeagueData(TeamServiceGenerated.New().GetState().selectedLeagueId).name;

        // Added on each Init and cleared in Format, so the submit handler runs once per submit.
        _schoolNameInput.onSubmit.Add(new EventDelegate(OnSchoolNameSubmit));
	}

    public override void Format()
    {
        _schoolNameInput.onSubmit.Clear();
        _blockDatas.Clear();
        base.Format();
    }

    public override void StartScene()
    {
        base.StartScene();
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_searche_school_serif"));
    }

    List<string> GetBlockNames() 
    {
        var names = new List<string>();
        // Entry 0 is the placeholder; e.g. blocks A and B give [placeholder, A, B], so pick 2 maps
        // to _blockDatas[1].
        names.Add(_defaultText);

        foreach(var blockData in _blockDatas) {
            names.Add(blockData.name);
        }

        return names;
    }

    void OnSchoolNameSubmit() 
    {
        if(string.IsNullOrEmpty(_schoolNameInput.value))
        {
            // Null text keeps the typed value in the label and only switches its style.
            SetText(_schoolName, null, _hiddenSize, _hiddenColor);
        }
        else
        {
            SetText(_schoolName, null, _selectSize, _selectColor);
        }
    }

    void OnSelectBlock(int index) 
    {
        if(index == 0) 
        {
            _selectedBlock = null;
            SetText(_blockPullDownList.label, null, _hiddenSize, _hiddenColor);
        }
        else 
        {
            // Shifts past the placeholder entry: pull-down index 1 is _blockDatas[0].
            _selectedBlock = index - 1;
            SetText(_blockPullDownList.label, null, _selectSize, _selectColor);
        }
    }

    void OnSearchButtonClick() 
    {
        //検索
        var searchData = new TeamSearchData();
        searchData.kana = _schoolNameInput.value;

        // A chosen block replaces the league filter: blockId is set and leagueId left null;
        // otherwise the search spans the selected league.
        if(_selectedBlock != null)
        {
            searchData.leagueId = null;
            searchData.blockId = _blockDatas[_selectedBlock.Value].id;
        }
        else
        {
            searchData.leagueId = TeamServiceGenerated.New().GetState().selectedLeagueId;
            searchData.blockId = null;
        }

        // Only teams open to transfer are asked for, as in the other league change searches.
        searchData.isTransferable = true;

        TeamServiceGenerated.New().SearchTeamName(1, searchData.kana, searchData.prefecture,
                                                  searchData.leagueId, searchData.blockId,
                                                  searchData.GetSortColumnValue(), searchData.GetSortOrderValue(), searchData.isTransferable, 
                                                  delegate(List<TeamLargeData> teams) {

            if (teams.Count > 0)
            {
                // Results and criteria are stored before the scene change because
                // LeagueChangeSearchTeamResultScene.Init reads them from state.searchData.
                searchData.result = teams;

                var state = TeamServiceGenerated.New().GetState();
                state.searchData = searchData;

                Singleton<SceneManager>.Instance.ChangeScene<LeagueChangeSearchTeamResultScene>(null, true);
            }
            else {
                string title = Localization.instance.Get("team_search_not_found_title");
                string message = Localization.instance.Get("team_search_not_found_message");

                Dialog(title, message);
            }
        }, delegate(Metadata metadata) {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });

    }

    private void SetText(UILabel label, string text, int fontSize, Color textColor) 
    {
        // Null text leaves the label's text as is, so callers can restyle without rewriting it.
        if(text != null) 
        {
            label.text = text;
        }

        label.fontSize = fontSize;
        label.color = textColor;
    }

    private void Dialog(string title, string message)
    {
        DialogWindow.Open(title, message, new Button.ButtonParams(Button.CommonButtonSpriteName.Ok));
    }

    /// <summary>
    /// 戻るボタンを押された時のコールバック
    /// </summary>
    protected override void OnTapBackButton()
    {
        // Goes back by sliding right to the team select scene.
        this.SlideToScene<LeagueChangeSelectTeamScene>(SlideObject.SlideDirection.Right);
    }
}
