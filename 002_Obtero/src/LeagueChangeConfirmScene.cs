/*
 * Second-to-last league change step. It shows the chosen team, its block, member counts and the
 * new league's icon, then sends the transfer request when the user confirms. On success it slides
 * on to the complete step, and errors go to the system message handler. The back button returns
 * either to the search results or to the team selection step, depending on where the user came
 * from.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

public class LeagueChangeConfirmScene : LeagueChangeSceneBase
{
    public class SceneParam
    {
        /// <summary>
        /// Team the user chose to transfer into. Its id is what OnExecute sends.
        /// </summary>
        public TeamLargeData selectedTeam
        {
            get;
            set;
        }

        public int leagueId
        {
            get;
            set;
        }

        /// <summary>
        /// True when the team was picked from search results. Back then changes to that scene
        /// instead of sliding to team selection.
        /// </summary>
        public bool isFromSearchResult
        {
            get;
            set;
        }
    }

    [UnityEngine.SerializeField]
    UILabel _teamName;

    [UnityEngine.SerializeField]
    UILabel _blockName;

    [UnityEngine.SerializeField]
    UILabel _memberNum;

    [UnityEngine.SerializeField]
    UISprite _leagueIcon;

    [UnityEngine.SerializeField]
    UILabel _message;

    TeamLargeData _selectedTeam;

    bool _isFromSearchResult;

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired
        WireTaps("OnExecute");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_league_change");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        var param = (SceneParam)sceneParam;
        // A null param skips all of this, which leaves the labels as they were and _selectedTeam
        // null.
        if (param != null)
        {
            this._selectedTeam = param.selectedTeam;
            this._teamName.text = this._selectedTeam.name;
            this._blockName.text = MasterDataManager.GetBlockData(this._selectedTeam.blockId).name;
            // The format takes the pitcher count first, then the fielder count.
            this._memberNum.text =
               string.Format(Localization.instance.Get("league_change_search_result_member_label"), this._selectedTeam.pitcherNum,
                   this._selectedTeam.fielderNum);
            this._leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(param.leagueId);
            // Resizes the sprite to the newly set icon.
            this._leagueIcon.MakePixelPerfect();
            this._isFromSearchResult = param.isFromSearchResult;

            this._message.text = Localization.instance.Get("league_change_confirm_message");
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_decide_change_serif"));
    }

    private void OnExecute()
    {
        // Sends the transfer request for the selected team's id. There is no local state change
        // until the server answers.
        Obtero.Service.TeamServiceGenerated.New().Transfer(
            this._selectedTeam.id,
            this.OnSuccessTeamTransfer,
            (meta) =>
            {
                Singleton<SystemMessageManager>.Instance.HandleError(meta);
            });
    }

    private void OnSuccessTeamTransfer(
        TeamLargeData teamData,
        TeamRankingMinimumData teamRanking,
        System.Collections.Generic.List<TeamPlayerMinimumData> players,
        ProfileService.TeamMemberRequestStatus teamMemberRequestStatus,
        int backgroundImageNumber,
        int? hasTeamQuestionnaire
        )
    {
        // The returned team data is not used here. Success only moves on to the complete step.
        this.SlideToScene<LeagueChangeCompleteScene>(SlideObject.SlideDirection.Left, null, false, true);
    }


    protected override void OnTapBackButton()
    {
        if (this._isFromSearchResult)
        {
            // This is a plain scene change, not a slide, unlike the other back route.
            Singleton<SceneManager>.Instance.ChangeScene<LeagueChangeSearchTeamResultScene>();
        }
        else
        {
            this.SlideToScene<LeagueChangeSelectTeamScene>(SlideObject.SlideDirection.Right, null, false, true);
        }
    }


}
