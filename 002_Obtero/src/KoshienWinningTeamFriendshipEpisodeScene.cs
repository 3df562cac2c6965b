/*
 * Shows one episode's title, season and contributor, and loads its body text through the XML
 * viewer base class from a network request keyed by the episode id. InitWithParam resolves the
 * episode and fills the labels. StartScene works out the previous and next episodes and enables
 * their buttons. Those buttons reload this scene with the neighbour's data. Going back to the list
 * passes the current id, so the list opens on this episode.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class KoshienWinningTeamFriendshipEpisodeScene : LoadXMLViewerSceneBase
{
    [SerializeField] private UILabel _titleLabel = null;
    [SerializeField] private UILabel _seasonLabel = null;
    [SerializeField] private UILabel _contributorInfoLabel = null;
    [SerializeField] private Button _prevButton = null;
    [SerializeField] private Button _nextButton = null;

    /// <summary>
    /// Set in InitWithParam. FetchXmlBody, StartScene and Back all read it without a null check.
    /// </summary>
    private KoshienWinningTeamFriendshipEpisodeData _currentData;
    private KoshienWinningTeamFriendshipEpisodeData _prevData;
    private KoshienWinningTeamFriendshipEpisodeData _nextData;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file wired the previous and next buttons to these handlers.
        this._prevButton.onClicked = this.OnTapPrev;
        this._nextButton.onClicked = this.OnTapNext;
        base.Awake();
    }

    protected override Task<string>.OnStartTaskDelegate FetchXmlBody()
    {
        return (callbacks, lastResult) =>
        {
            var generatedService = EpisodeServiceGenerated.New();
            // On success, the body string goes straight to the task with success metadata.
            generatedService.KoshienWinningTeamFriendship(
                this._currentData.id,
                (body) =>
                {
                    callbacks.onFinishWithLastResult(Metadata.CreateSuccess(), body);
                },
                (metadata) =>
                {
                    // On failure, the error handling is stored for the base class to run later
                    // instead of running now. The task still finishes, with error metadata and an
                    // empty body.
                    this._onError = delegate
                    {
                        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
                    };
                    callbacks.onFinishWithLastResult(Metadata.CreateError(), string.Empty);
                }
            );
        };
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // The list scene passes the episode data, while other callers may pass only an int id,
        // which is looked up in master data.
        if (sceneParam is KoshienWinningTeamFriendshipEpisodeData)
        {
            this._currentData = (KoshienWinningTeamFriendshipEpisodeData)sceneParam;
        }
        else if (sceneParam is int)
        {
            this._currentData = MasterDataManager.GetKoshienWinningTeamFriendshipEpisode((int)sceneParam);
        }

        // setup render
        if (this._currentData != null)
        {
            this._titleLabel.text = this._currentData.title;
            this._seasonLabel.text = string.Format(Localization.instance.Get("koshien_winning_team_friendship_episode_season_format"), MasterDataManager.GetSeasonNumber(this._currentData.seasonId));
            this._contributorInfoLabel.text = FriendshipEpisodeScene.GetContributorInfomationText(
                this._currentData.leagueId, 
                this._currentData.teamName, 
                this._currentData.contributorName
            );
        }
        else
        {
            Debug.LogError("not found friendship episode for " + sceneParam);
            // An unknown episode cancels the scene load, so the rest of the scene never runs with
            // null data.
            Singleton<SceneManager>.Instance.CancelLoading();
        }
    }

    public override void StartScene()
    {
        // set adjacent
        this._prevData = this._currentData.GetPrevFriendshipEpisode();
        // A missing neighbour disables its button. The tap handlers check for null as well.
        this._prevButton.IsEnabled = (this._prevData != null);

        this._nextData = this._currentData.GetNextFriendshipEpisode();
        this._nextButton.IsEnabled = (this._nextData != null);

        base.StartScene();
    }

    public override void Format()
    {
        this._currentData = null;
        this._prevData = null;
        this._nextData = null;

        base.Format();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_koshien_winning_team_friendship_episode");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.TitleWithBackground;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        this.Back();
    }

    protected override void Back()
    {
        object param = null;
        if (Singleton<SceneManager>.Instance.previousMainScene == typeof(KoshienWinningTeamFriendshipEpisodeListScene))
        {
            // Returning to the list prepares a rightward slide and passes the episode id, which
            // the list uses to scroll to this episode.
            SlideObject.Ready(SlideObject.SlideDirection.Right);
            param = this._currentData.id;
        }
        // When there is nowhere to go back to, this falls back to the town scene.
        if (!this.BackScene(param))
        {
            Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
        }
    }

    private void OnTapPrev()
    {
        if (this._prevData != null)
        {
            // This reloads this same scene type with the neighbouring episode's data.
            this.ChangeSameScene(this._prevData, false);
        }
    }

    private void OnTapNext()
    {
        if (this._nextData != null)
        {
            this.ChangeSameScene(this._nextData, false);
        }
    }
}
