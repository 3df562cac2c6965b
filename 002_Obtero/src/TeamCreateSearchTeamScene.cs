/*
 * Runs the team search screen, where the user can enter a school name as kana and pick a block
 * within their own league. Init builds the block list and reselects the block saved in
 * TeamService's shared searchCandidateData. StartScene restores the kana and reapplies the label
 * styling. On search, the criteria are written back into that shared object and the candidate list
 * is requested. A non-empty result is stored and the scene moves to the result screen; an empty
 * one opens a dialog. Going back keeps the chosen block and clears stored results.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using Obtero.Models;
using Obtero.Common;

public class TeamCreateSearchTeamScene : TeamCreateSceneBase
{
    private const int _listCount = 20;
    private List<BlockMinimumData> _blockDatas = new List<BlockMinimumData>();
    [SerializeField]
    private UIInput _schoolNameInput;
    [SerializeField]
    private UILabel _schoolName;
    /// <summary>
    /// The hidden color and size style a label whose value is empty or unselected; the select color
    /// and size style a label that holds a value.
    /// </summary>
    private UnityEngine.Color _hiddenColor = ColorSelector.GetColorByName("txt_pull_down_non_select");
    private UnityEngine.Color _selectColor = ColorSelector.GetColorByName("txt_pull_down_select");

    [SerializeField]
    private PullDownList _blockPullDownList;
    [SerializeField]
    private UILabel _leagueNameLabel;

    /// <summary>
    /// Null means the placeholder row is picked and no block filter applies.
    /// </summary>
    private int? _selectedBlockId = null;
    
    private const int _hiddenSize = 24;
    private const int _selectSize = 28;
    /// <summary>
    /// Placeholder text that fills row 0 of the block pull-down, ahead of the block names.
    /// </summary>
    private string _defaultText = string.Empty;

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_search");
    }

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnSearchButtonClick");
    }

    public override void Init()
    {
        base.Init();

        BlockMinimumData blockData = MyUserData.Instance.GetBlockData();
        // Order matters: row i of the pull-down (i ≥ 1) is _blockDatas[i - 1], for blocks of the
        // user's own league only.
        _blockDatas = MasterDataManager.GetBlockDataList(blockData.leagueId);
        _defaultText = Localization.instance.Get("team_search_input_default_text");

        TeamCandidateSearchData searchCandidate = TeamService.New().GetState().searchCandidateData;

        // ブロックのピックを設定
        _selectedBlockId = searchCandidate.blockId;
        // Shifts past the placeholder row. With no saved block, or an id missing from the list, -1
        // + 1 selects row 0; a saved id found at _blockDatas[2] selects row 3.
        int blockIndex = GetSelectedBlockIndex() + 1;

        _blockPullDownList.SetUp(GetBlockNames(), blockIndex, OnSelectBlock); 

        // リーグ名
        _leagueNameLabel.text = MasterDataManager.GetLeagueData(blockData.leagueId).name;

        // Listener
        _schoolNameInput.onSubmit.Add(new EventDelegate(OnSchoolNameSubmit));
    }

    public override void Format()
    {
        // Removes the submit handler added in Init, so a later Init does not stack a second one.
        _schoolNameInput.onSubmit.Clear();
        _blockDatas.Clear();
        base.Format();
    }

    public override void StartScene()
    {
        base.StartScene();

        TeamCreateScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_searche_school_serif"));

        TeamCandidateSearchData searchCandidate = TeamService.New().GetState().searchCandidateData;
        _schoolNameInput.value = (string.IsNullOrEmpty(searchCandidate.kana)) ? string.Empty : searchCandidate.kana;
        // Called directly so the label style matches the restored value without waiting for a
        // submit.
        OnSchoolNameSubmit();

        // ブロックのピックを設定
        int blockIndex = GetSelectedBlockIndex() + 1;
        // Reapplies the selection through the same handler a pick would use, resetting
        // _selectedBlockId and the pull-down label style.
        OnSelectBlock(blockIndex);
    }

    private List<string> GetBlockNames()
    {
        List<string> names = new List<string>();
        names.Add(_defaultText);

        foreach (BlockMinimumData block in _blockDatas)
        {
            names.Add(block.name);
        }

        return names;
    }

    private void OnSchoolNameSubmit()
    {
        // SetText gets null text, so only the font size and color change and the label keeps its
        // text.
        if (string.IsNullOrEmpty(_schoolNameInput.value))
        {
            SetText(_schoolName, null, _hiddenSize, _hiddenColor);
        }
        else
        {
            SetText(_schoolName, null, _selectSize, _selectColor);
        }
    }

    private void OnSelectBlock(int index)
    {
        // Row 0 is the placeholder; any other row maps to _blockDatas[index - 1].
        if (index == 0)
        {
            _selectedBlockId = null;
            SetText(_blockPullDownList.label, null, _hiddenSize, _hiddenColor);
        }
        else
        {
            _selectedBlockId = _blockDatas[index - 1].id;
            SetText(_blockPullDownList.label, null, _selectSize, _selectColor);
        }
    }

    private void OnSearchButtonClick()
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;
        // The kana and block are written into the shared state before the request, so they persist
        // even when nothing is found.
        searchCandidateData.kana = _schoolNameInput.value;
        if (_selectedBlockId.HasValue)
        {
            searchCandidateData.blockId = _selectedBlockId.Value;
        }
        else
        {
            searchCandidateData.blockId = null;
        }

        TeamService.New().ListCandidateInfo(searchCandidateData.kana, searchCandidateData.blockId
            , teamCandidateInfos =>
            {
                // Only a non-empty list replaces the stored result and leaves the scene; an empty
                // one keeps the user here with a dialog.
                if (teamCandidateInfos.Count > 0)
                {
                    searchCandidateData.result = teamCandidateInfos;
                    TeamState state = TeamService.New().GetState();
                    state.searchCandidateData = searchCandidateData;

                    SceneManager.Instance.ChangeScene<TeamCreateSearchTeamResultScene>();
                }
                else
                {
                    string title = Localization.instance.Get("team_search_not_found_title");
                    string message = Localization.instance.Get("team_search_not_found_message");
                    this.Dialog(title, message);
                }
            }
            , metadata => {SystemMessageManager.Instance.HandleError (metadata);});
    }

    private void SetText(UILabel label, string text, int fontSize, Color textColor)
    {
        // Null text leaves the label's current text unchanged.
        if (text != null)
        {
            label.text = text;
        }
        label.fontSize = fontSize;
        label.color = textColor;
    }

    private void Dialog(string title, string message)
    {
        DialogWindow.Open(title, message, new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button));
    }

    protected override void OnTapBackButton()
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;
        // Only the block choice is saved here; the kana is saved only by a search. Clearing the
        // results makes the select screen fetch again instead of paging stale data.
        searchCandidateData.blockId = _selectedBlockId;
        searchCandidateData.result.Clear();

        SceneManager.Instance.RemoveLastHistory();
        this.SlideToScene<TeamCreateSelectScene>(SlideObject.SlideDirection.Right);
    }

    /// <summary>
    /// 選択しているブロックの、ブロックのリストでのインデックスを取得する。何も選択していない場合や、取得に失敗した場合は、-1。
    /// </summary>
    private int GetSelectedBlockIndex()
    {
        if ((_blockDatas == null) || (_selectedBlockId == null))
        {
            return -1;
        }
        return _blockDatas.FindIndex(m => m.id == _selectedBlockId.Value);
    }
}
