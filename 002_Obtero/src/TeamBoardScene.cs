/*
 * Runs the team board scene. It loads the team profile, prepares the team timeline, and renders
 * member avatar faces into an atlas that other code reads through avatarFaceAtlas and GetAvatar.
 * InitAsync requests the profile. On success it loads the avatars, then initializes and starts the
 * timeline root, and only then completes the base InitAsync. On failure it completes the base call
 * anyway and reports the error. UpdateTeamData repeats the fetch after start-up: it rebuilds the
 * timeline for a new team, or only refreshes list items otherwise. The footer's three buttons open
 * team info, the strategy board and the order wish list.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class TeamBoardScene : SceneRoot
{
    public UIAtlas avatarFaceAtlas { get; private set; }

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // as the scene file wired
        WireTaps("OnClickGetNewTimeline");
    }

    public override void StartScene()
    {
        base.StartScene();
    }

    public override void Format()
    {
        // Clears the avatar cache and the pending completion so a reused scene carries nothing
        // over from its previous run.
        this._avatarDictionary.Clear();
        this._onCompleteAtInitAsync = null;
        base.Format();
    }

    public override void InitAsync(Action onComplete)
    {
        // Kept in a field because completion happens later, inside the profile callbacks.
        this._onCompleteAtInitAsync = onComplete;

        var profileService = ProfileServiceGenerated.New();

        profileService.Team(null, OnSuccessGetTeamProfileInit, OnFailedGetTeamProfileInit);
    }

    private void OnSuccessGetTeamProfileInit(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasTeamQuestionnaire)
    {
        // If the scene was destroyed before the response arrived, the handler returns at once and
        // the stored completion is never invoked.
        if (isDestroiedObject)
        {
            return;
        }

        // Header情報を更新
        this._teamName = teamData.fullName;

        // The timeline data comes from the team service's state, which is shared outside this
        // scene. Clearing it affects every reader of that state.
        var timelineData = TeamServiceGenerated.New().GetState().timelineData;

        if (timelineData.isNewTeam)
        {
            timelineData.ClearTimeline();
            this._dtRoot.ClearTimelines();
        }

        // The order is: avatars, then timeline Initialize and Startup, then the header, then
        // base.InitAsync. The header is set only after _teamName has been assigned.
        StartCoroutine(CoLoadAvatars(players, () =>
            {
                InitilaizeView(() =>
                    {
                        // Refreshes the header so GetHeader formats it with the team name stored
                        // above.
                        ChangeHeader(false, string.Empty);

                        base.InitAsync(this._onCompleteAtInitAsync);
                    });
            }));
    }

    private void OnFailedGetTeamProfileInit(Metadata metadata)
    {
        // 失敗しても次にいかないと駄目だから、終了時にここに飛ばす。
        base.InitAsync(this._onCompleteAtInitAsync);

        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    private void InitilaizeView(Action onComplete)
    {
        this._dtRoot.gameObject.SetActive(true);
        // Startup runs only after Initialize reports completion, and the caller's callback only
        // after Startup reports completion.
        this._dtRoot.Initialize(() =>
            {
                this._dtRoot.Startup(() =>
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    });
            });
    }

    public void UpdateTeamData()
    {
        var profileService = ProfileServiceGenerated.New();

        profileService.Team(null, OnSuccessGetTeamProfile, OnFailedGetTeamProfile);
    }

    private void OnSuccessGetTeamProfile(TeamLargeData teamData, TeamRankingMinimumData teamRanking, List<TeamPlayerMinimumData> players, ProfileService.TeamMemberRequestStatus teamMemberRequestStatus, int backgroundImageNumber, int? hasQuestionnaire)
    {
        if (isDestroiedObject)
        {
            return;
        }

        // Header情報を更新
        this._teamName = teamData.fullName;

        var timelineData = TeamServiceGenerated.New().GetState().timelineData;

        // The flag is copied before ClearTimeline runs, and the avatar callback later uses this
        // copy.
        bool isNewTeam = timelineData.isNewTeam;

        if (timelineData.isNewTeam)
        {
            // The shield stays up for a new team until UpdateTimeline reports completion below.
            Singleton<ShieldManager>.Instance.DisplayClearShield(null);

            timelineData.ClearTimeline();
            this._dtRoot.ClearTimelines();
        }


        StartCoroutine(CoLoadAvatars(players, () =>
            {
                ChangeHeader(false, string.Empty);

                if (isNewTeam)
                {
                    // A new team gets a full timeline update that hides the shield when done. An
                    // existing team only has its list items refreshed.
                    this._dtRoot.UpdateTimeline(false, () =>
                        {
                            Singleton<ShieldManager>.Instance.HideClearShield(null);
                        });
                }
                else
                {
                    this._dtRoot.UpdateListItem();
                }
            }));
    }

    private void OnFailedGetTeamProfile(Metadata metadata)
    {
        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
    }

    private IEnumerator CoLoadAvatars(List<TeamPlayerMinimumData> players, Action onComplete)
    {
        List<PlayerAvatarAnimationData> allPlayer = new List<PlayerAvatarAnimationData>();

        var timelineData = TeamServiceGenerated.New().GetState().timelineData;

        // Registers the members in the shared timeline state before the avatars are collected.
        timelineData.CreteTeamPlayerDict(players);

        this._avatarDictionary.Clear();

        foreach (var myTeamPlayer in players)
        {
            allPlayer.Add(myTeamPlayer.playerAvatarAnimationData);
            // Keyed by userId, so a repeated id keeps only the last player's avatar.
            this._avatarDictionary[myTeamPlayer.userId] = myTeamPlayer.playerAvatarAnimationData;

            // Yields one frame per member, so loading five members takes at least five frames.
            yield return 0;
        }

        // The atlas is stored before onComplete runs, so code started by the completion already
        // sees the new avatarFaceAtlas.
        Singleton<RenderManager>.Instance.RenderAvatarFaces((atlas) =>
            {
                this.avatarFaceAtlas = atlas;

                if (onComplete != null)
                {
                    onComplete();
                }
            },
            allPlayer);

        yield return 0;
    }

    /// <summary>
    /// アバター情報を取得
    /// </summary>
    public PlayerAvatarAnimationData GetAvatar(long id)
    {
        // Returns null for an id that has not been loaded instead of throwing.
        return this._avatarDictionary.ContainsKey(id) ? this._avatarDictionary[id] : null;
    }


    private void OnClickGetNewTimeline()
    {
        this._dtRoot.GetNewTimeline();
    }


    /// <summary>
    /// Leaves for the team top scene through the profile service's state.
    /// </summary>
    private void OnClickShowTeamInfo()
    {
        var profileService = ProfileServiceGenerated.New();
        profileService.GetState().ChangeSceneToTeamTop(null, null, false);
    }



    private void OnClickShowStrategyBoard()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamStrategyBoardScene>(null, true);
    }

    private void OnClickOrderWishList()
    {
        Singleton<SceneManager>.Instance.ChangeScene<TeamMemberOrderWishListScene>(null, true);
    }


    public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        var format = Localization.instance.Get("header_team_board");

        // The team name is format argument 0. It is an empty string until a profile response has
        // set it.
        return string.Format(format, this._teamName);
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        var options = new List<object>();
        // All three footer buttons take their sprites from the main atlas and play the same button
        // sound.
        options.Add(new Button.ButtonParams("btn_sub_green_txt_teaminfo", this.OnClickShowTeamInfo, SeId.Button, false, this._mainAtlas, null, null, null));
        options.Add(new Button.ButtonParams("btn_txt_board", this.OnClickShowStrategyBoard, SeId.Button, false, this._mainAtlas, null, null, null));
        options.Add(new Button.ButtonParams("btn_list", this.OnClickOrderWishList, SeId.Button, false, this._mainAtlas, null, null, null));

        return new SceneRoot.FooterParam(CommonScene.FooterType.HighWithoutBackground, false, options.ToArray());
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }


    public void OnTapLinkTimelineLog(string linkText)
    {
        // Null or empty link text is ignored.
        if (!string.IsNullOrEmpty(linkText))
        {
            this.OpenLink(linkText);
        }
    }

    private Action _onCompleteAtInitAsync;

    [SerializeField]
    private UIAtlas _mainAtlas;

    [SerializeField]
    private TeamTimelineRoot _dtRoot;

    private string _teamName = string.Empty;

    /// <summary>
    /// Filled by CoLoadAvatars and read by GetAvatar.
    /// </summary>
    private Dictionary<long, PlayerAvatarAnimationData> _avatarDictionary = new Dictionary<long, PlayerAvatarAnimationData>();
}
