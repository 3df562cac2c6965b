/*
 * Lists the result of a team search already stored in the team service's state. Init reads the
 * search data, fills the summary labels (kana, league and block) and builds one row per result,
 * each wired to OnExecute. InitAsync resets the scroll, waits a frame, then slides the list in.
 * Choosing a row stores it as the selected candidate, drops two history entries and opens the
 * confirm scene. Format unhooks the drag handler and clears the list.
 */
using Beltelio;
using Obtero.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamCreateSearchTeamResultScene : TeamCreateSceneBase
{
    [SerializeField]
    private ListContainer _teamList;

    [SerializeField]
    private UILabel _teamName;

    [SerializeField]
    private UILabel _selectedLeague;

    [SerializeField]
    private UILabel _blockName;

    private TeamCandidateSearchData _searchCandidateData;

    private System.Action _onInitAsyncComplete;

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        base.Awake();
        // The scene file filled the list's row prefab.
        _teamList.SetListItemPrefab(Resources.Load<SearchTeamResultListItem>("SearchTeamResultListItem"));
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_search_result");
    }

    public override void Init()
    {
        base.Init();
        _searchCandidateData = TeamServiceGenerated.New().GetState().searchCandidateData;

        // ブロックと地方から表示する地方を確定させる
        int? blockId = _searchCandidateData.blockId;
        // 選択したブロック
        var blockMinimumData = Obtero.Common.MasterDataManager.GetBlockData(blockId != null ? (int)blockId : 0);
        // 自チーム所属リーグ
        var leagueId = Obtero.Models.Data.MyUserData.Instance.league.id;
        // 選択したブロックがあればそのブロックのリーグを採用する
        if (blockMinimumData != null)
        {
            leagueId = blockMinimumData.leagueId;
        }
        // 地方名取得
        var leagueData = Obtero.Common.MasterDataManager.GetLeagueData(leagueId);
        _selectedLeague.text = leagueData.name;

        if (string.IsNullOrEmpty(_searchCandidateData.kana))
        {
            _teamName.text = "無指定";
        }
        else
        {
            _teamName.text = _searchCandidateData.kana;
        }

        // The block label has its own test: only ids above 0 are named, so null and 0 both show
        // the unspecified text.
        if (_searchCandidateData.blockId != null && _searchCandidateData.blockId > 0)
        {
            _blockName.text = Obtero.Common.MasterDataManager.GetBlockData((int)_searchCandidateData.blockId).name;
        }
        else
        {
            _blockName.text = "無指定";
        }

        // This subscription is paired with the unsubscribe in Format, so each Init/Format cycle
        // leaves exactly one handler attached.
        _teamList.onDragFinished += OnDragFinished;
        _teamList.Set<SearchTeamResultListItem>(GetListParams(), true);
    }

    public override void InitAsync(System.Action onComplete)
    {
        StartCoroutine(CoInitAsync(onComplete));
    }

    private IEnumerator CoInitAsync(System.Action onComplete)
    {
        // The scroll is reset before the one-frame wait so the list has been laid out at the top
        // before the slide starts.
        _teamList.SetScrollValue(Vector2.zero);
        // reposition 待ち
        yield return new WaitForEndOfFrame();
        _teamList.StartSlide(SlideObject.SlideDirection.Left, 10);
        // The caller's onComplete is handed to the base only after the frame wait and the slide
        // start.
        base.InitAsync(onComplete);
    }

    public override void Format()
    {
        base.Format();
        _teamList.onDragFinished -= OnDragFinished;
        _teamList.Clear();
    }

    private void OnExecute(object obj)
    {
        var state = TeamServiceGenerated.New().GetState();
        // A value of another type becomes null here, and the confirm scene's row then shows blank
        // labels.
        state.selectedTeamCandidateInfo = obj as Obtero.Models.Data.TeamCandidateInfo;

        SceneManager.Instance.RemoveLastHistory();
        SceneManager.Instance.RemoveLastHistory();

        SceneManager.Instance.ChangeScene<TeamCreateConfirmScene>();
    }

    private void RefreshList()
    {
        // Rebuilds the rows from the stored result with false instead of Init's true, resets the
        // scroll, and repositions the table one frame later once the new rows exist.
        _teamList.Set<SearchTeamResultListItem>(GetListParams(), false);
        _teamList.SetScrollValue(Vector2.zero);
        StartCoroutine(Reposition());
    }

    private IEnumerator Reposition()
    {
        yield return new WaitForEndOfFrame();
        _teamList.table.Reposition();
    }

    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
    }

    private void SearchTeamName(TeamServiceGenerated.OnSuccessListCandidateInfo onSuccess)
    {
        // Repeats the search with the stored kana and block id; results go only to the given
        // onSuccess, and errors go to the common handler.
        TeamServiceGenerated.New().ListCandidateInfo(_searchCandidateData.kana, _searchCandidateData.blockId, onSuccess, (metadata) =>
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    private List<ListItemParam> GetListParams()
    {
        const int START_INDEX = 0;

        // Every stored result becomes a row, starting at index 0, and an empty result gives an
        // empty list; each row carries the candidate object itself as its value.
        var maxIndex = _searchCandidateData.result.Count;

        var listParams = new List<ListItemParam>();

        for (int i = START_INDEX; i < maxIndex; i++)
        {
            var param = new ListItemParam(_searchCandidateData.result[i], OnExecute);
            listParams.Add(param);
        }
        return listParams;
    }

    /// <summary>
    /// 戻る時
    /// </summary>
    protected override void OnTapBackButton()
    {
        SceneManager.Instance.BackScene();
    }
}
