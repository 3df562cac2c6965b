/*
 * Lists team candidates three at a time for the block stored in TeamService's shared
 * searchCandidateData. InitAsync fetches the list before letting the base class finish scene
 * setup. Results are cached in that shared state and paged by _lastShowedIndex, so a refresh shows
 * the next three without a request while enough cached entries remain. Picking a row stores it as
 * the selected candidate and slides to the confirm screen. The search button leads to the search
 * screen, which writes the block filter back into the same shared state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;

public class TeamCreateSelectScene : TeamCreateSceneBase
{
    /// <summary>
    /// Read from the scene parameter and exposed through afterCreate.
    /// </summary>
    public enum AfterCreate
    {
        Normal,     // 通常
        Viral,      // チーム作成直後
    }
    public AfterCreate afterCreate { get; private set; }
    
    /// <summary>
    /// Number of candidate rows shown per page.
    /// </summary>
    private const int _listCount = 3;

    [SerializeField]
    private UILabel _blockNameLabel;
    [SerializeField]
    private ListContainer _teamList;

    private List<BlockMinimumData> _blockDatas;
    /// <summary>
    /// Start of the next page within the cached result.
    /// </summary>
    private int _lastShowedIndex = 0;   // index

    private List<string> _blockNames = new List<string>();

    public override void Awake()
    {
        base.Awake();
        // The scene file wired these: the list's row prefab and the search button's tap.
        _teamList.SetListItemPrefab(Resources.Load<TeamCandidateListItem>("TeamCandidateListItem"));
        // The string names OnTapSearchTeamButton below.
        WireTaps("OnTapSearchTeamButton");
    }

    public override void Init()
    {
        base.Init();

        _blockNames.Clear();
        _blockNames.Add(Localization.instance.Get("all"));

        _blockDatas = MyUserData.Instance.GetBlockDataList();
        foreach (BlockMinimumData block in _blockDatas)
        {
            _blockNames.Add(block.name);
        }

        // Defaults to Normal, and InitWithParam replaces it when given an AfterCreate value.
        afterCreate = AfterCreate.Normal;
        SetUpBlock();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A null or non-AfterCreate parameter falls back to Normal.
        if (sceneParam != null && sceneParam is AfterCreate)
        {
            afterCreate = (AfterCreate)sceneParam;
        }
        else
        {
            afterCreate = AfterCreate.Normal;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;

        // Setup completes on both success and failure, because the failure path also calls
        // onComplete. slideIn false lays the rows out without the slide animation.
        UpdateTeams(searchCandidateData.blockId, () =>
        {
            base.InitAsync(onComplete);
        }, false);
    }

    public override void StartScene()
    {
        base.StartScene();
        TeamCreateScene.instance.PlayCharacterMessage(Localization.instance.Get("team_create_select_message"));
    }

    private IEnumerator SetUpList(List<TeamCandidateInfo> teamCandidateInfos, bool slideIn)
    {
        // The list is cleared before the null check, so a null result leaves it empty.
        _teamList.Clear();
        if (teamCandidateInfos == null)
        {
            yield break;
        }

        // Rows are added only at the end of the frame after Clear.
        yield return new WaitForEndOfFrame();

        foreach (TeamCandidateInfo teamCandidateInfo in teamCandidateInfos)
        {
            _teamList.Add<TeamCandidateListItem>(new ListItemParam(teamCandidateInfo, this.OnSelect));
        }

        if (slideIn)
        {
            _teamList.StartSlide(SlideObject.SlideDirection.Left, 10);
        }
        else
        {
            _teamList.Reposition();
        }
    }

    private void OnSelect(object obj)
    {
        TeamState teamState = TeamService.New().GetState();
        teamState.selectedTeamCandidateInfo = (TeamCandidateInfo)obj;
        this.SlideToScene<TeamCreateConfirmScene>(SlideObject.SlideDirection.Left);
    }

    private void SetUpBlock()
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;

        int? blockId = searchCandidateData.blockId;
        // A null or non-positive block id shows the "all" label.
        string blockName = blockId != null && blockId.Value > 0
            ? MasterDataManager.GetBlockData(blockId.Value).name
            : Localization.instance.Get("all");

        _blockNameLabel.text = string.Format(Localization.instance.Get("team_create_select_block"), blockName);
    }

    public void UpdateTeams()
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;
        UpdateTeams(searchCandidateData.blockId, null);
    }

    public void UpdateTeams(int? blockId, System.Action onComplete, bool slideIn = true)
    {
        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;
        // The requested block is stored first, so the shared state names it whether the cache or
        // the server supplies the list.
        searchCandidateData.blockId = blockId;

        // Reuses the cache when it holds a full next page. With 10 cached and _lastShowedIndex 6,
        // 10 ≥ 9 and no request is made. With index 9, 10 < 12, so the cache is cleared and the
        // list is fetched again.
        if (searchCandidateData.result != null && searchCandidateData.result.Count >= (_lastShowedIndex + _listCount))
        {
            // Null teams tells the handler to page the cached result.
            OnSuccessListCandidateInfo(null, onComplete, slideIn: slideIn);
            return;
        }

        if (searchCandidateData.result != null)
        {
            searchCandidateData.result.Clear();
        }

        // Null kana fetches by block only.
        TeamService.New().ListCandidateInfo(null, blockId,
            teamCandidateInfos =>
            {
                OnSuccessListCandidateInfo(teamCandidateInfos, onComplete, slideIn: slideIn);
            }
            , metadata => {
                // onComplete runs on failure as well, so the InitAsync caller still gets its
                // callback.
                if (onComplete != null)
                {
                    onComplete();
                }
                SystemMessageManager.Instance.HandleError (metadata);
            });
    }

    private void OnSuccessListCandidateInfo(List<TeamCandidateInfo> teams, System.Action onComplete, bool slideIn = true)
    {
        // The reply can arrive after the scene or list is destroyed; it is dropped then, and
        // onComplete is not called.
        if(this.isDestroiedObject || !_teamList.IsUndestroiedNeedObjects())
        {
            return;
        }

        TeamCandidateSearchData searchCandidateData = TeamService.New().GetState().searchCandidateData;
        if (teams != null)
        {
            searchCandidateData.result = teams;
        }

        List<TeamCandidateInfo> teamCandidateInfos = searchCandidateData.result;
        // Lists of three or fewer are shown whole and leave the index alone. With 7 entries, pages
        // show 0–2, then 3–5. The next refresh fails the cache check (7 < 9) and refetches; 7 < 9
        // again here resets the index, so 0–2 shows.
        if (teamCandidateInfos != null && teamCandidateInfos.Count > _listCount)
        {
            if (teamCandidateInfos.Count < (_lastShowedIndex + _listCount))
            {
                _lastShowedIndex = 0;
            }
            teamCandidateInfos = searchCandidateData.result.GetRange(_lastShowedIndex, _listCount);
            // Advances by the page size.
            _lastShowedIndex += 3;
        }

        StartCoroutine(SetUpList(teamCandidateInfos, slideIn));

        if (onComplete != null)
        {
            onComplete();
        }        
    }

    public void OnTapSearchTeamButton()
    {
        this.SlideToScene<TeamCreateSearchTeamScene>(SlideObject.SlideDirection.Left);
    }

    protected override void OnTapBackButton()
    {
        // If there is no earlier scene to go back to, the school guide screen opens instead.
        if(!SceneManager.Instance.BackScene())
        {
            SceneManager.Instance.ChangeScene<SchoolGuideScene>();
        }
    }
}
