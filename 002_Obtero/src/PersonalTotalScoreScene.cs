/*
 * Shows a player's career totals: batting and pitching tables, game, win and loss counts, a date
 * range and a trophy. InitAsync first loads the asset-bundle atlas, then requests the totals from
 * the profile service. The success callback fills the view and then completes base initialisation.
 * A failure at either step reports the error and still completes it. A title-list button opens the
 * trophy scene for the same player.
 */
using System;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

 /// <summary>累計成績</summary>
 public class PersonalTotalScoreScene : SceneRoot {
    [SerializeField] private UILabel _recordDataLabel;

    [SerializeField] private PlayerSeasonScoreTable _battingScore;
    [SerializeField] private PlayerSeasonScoreTable _pitchingScore;
    [SerializeField] private NumberImage _totalGameCount;
    [SerializeField] private NumberImage _winGameCount;
    [SerializeField] private NumberImage _loseGameCount;
    [SerializeField] private PersonalScoreViewTrophy _trophy;

    private long _playerId;

    #region Override BaseScript
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file wired the title list button.
        UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_titleListButton"; m.target = gameObject; m.functionName = "OnTapTitleListButton";
    }

    protected override NaviType GetNaviType() {
        return NaviType.NaviWithBack;
    }

    public override NaviTab GetNaviTab() {
        // マイページタブにしておくと無難
        return NaviTab.MyPage;
    }

    public override void OnGlobalNaviBack() {
        Singleton<SceneManager>.Instance.BackScene();
    }

    public override void InitWithParam(object sceneParam) {
        base.InitWithParam(sceneParam);

        // Only a long is accepted. Otherwise the player id keeps its previous value, 0 on first
        // use.
        if (sceneParam is long) {
            _playerId = (long)sceneParam;
        }
     }

    public override void InitAsync(Action onComplete) {
        LoadAssetBundleAtlas((success) => {
            if(success) {
                InitAfterLoadAtlas(onComplete);
            } else {
                // When the atlas fails to load, the server is never asked, and the view keeps its
                // initial state.
                Singleton<SystemMessageManager>.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
        }, null);
    }

    private void InitAfterLoadAtlas(Action onComplete) {
        ProfileServiceGenerated.New().TotalScore(_playerId, (playerTotalScore, playerTrophy, playerTrophyCount) => {
            // The response can arrive after the scene is destroyed. In that case nothing is
            // touched and base initialisation is not completed.
            if(isDestroiedObject) {
                return;
            }
            SetupTotalScore(playerTotalScore);   
            _trophy.SetTrophyData(playerTrophy, playerTrophyCount);
            base.InitAsync(onComplete);
        }, (metadata) => {
            // A failed request still completes initialisation, and then the error is reported.
            base.InitAsync(onComplete);
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }
    #endregion

    private void SetupTotalScore(PlayerTotalScoreDetailData playerTotalScore) {

        // With no totals the date label is hidden, both tables get null, and all three counts show
        // 0.
        if (playerTotalScore == null) {
            // 表示切替
            _recordDataLabel.gameObject.SetActive(false);
            // 全部からの状態へ
            _battingScore.SetBattingScore(null);
            _pitchingScore.SetPitchingScore(null);
            _totalGameCount.SetNumber(0);
            _winGameCount.SetNumber(0);
            _loseGameCount.SetNumber(0);

        } else {
            _recordDataLabel.gameObject.SetActive(true);

            string dateFormat = Localization.instance.Get("personal_total_score_record_date");
            // Both dates use yyyy/M/d, so the month and day are not zero-padded, unlike the trophy
            // date.
            _recordDataLabel.text = string.Format(dateFormat, playerTotalScore.scoreFirstAt.ToString("yyyy/M/d"), playerTotalScore.scoreLastAt.ToString("yyyy/M/d"));

            _battingScore.SetBattingScore(playerTotalScore.battingTotalScore);
            _pitchingScore.SetPitchingScore(playerTotalScore.pitchingTotalScore);
            _totalGameCount.SetNumber(playerTotalScore.gameTotal);
            _winGameCount.SetNumber(playerTotalScore.winTotal);
            _loseGameCount.SetNumber(playerTotalScore.loseTotal);
        }

    }

    private void OnTapTitleListButton() {
        // The player id is passed as the parameter of the trophy scene.
        Singleton<SceneManager>.Instance.ChangeScene<PlayerTrophyScene>(_playerId, true);
    }
}
