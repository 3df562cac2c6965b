/*
 * Shows the tournament schedule for the current and next season while a weather reporter character
 * speaks. InitAsync requests the game list. On success it fills one of two ScheduleUI layouts and
 * hides the other: the interleague layout when the current season has an interleague, otherwise
 * the normal one. On failure it still completes loading and reports the error. StartScene chooses
 * the background and the speaker from game and weather state and makes the character speak, and
 * the tap handlers open history, the reward list, help or the interleague event page.
 */
using System;
using Beltelio;
using Beltelio.Util;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class GameScheduleScene : SceneRoot {
    #region Components
    [SerializeField]
    private ScheduleUI _normalScheduleUI;
    [SerializeField]
    private ScheduleUI _interleagueScheduleUI;
    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;
    [SerializeField]
    private TodayWeather _todayWeather;
    #endregion
    /// <summary>
    /// One schedule layout in the scene. Several of its labels and objects are checked for null
    /// before use, so the same class serves layouts with and without the interleague and
    /// additional-team fields.
    /// </summary>
    [Serializable]
    private class ScheduleUI {
        [SerializeField]
        private GameObject _root;

        [SerializeField]
        private UILabel _tournamentNameLabel;

        [SerializeField]
        private UILabel _qualifyingNameLabel;

        [SerializeField]
        private UILabel _qualifyingDateLabel;

        [SerializeField]
        private UILabel _interleagueNameLabel;

        [SerializeField]
        private UILabel _interleagueDateLabel;

        [SerializeField]
        private UILabel _finalsNameLabel;

        [SerializeField]
        private UILabel _finalsDateLabel;

        [SerializeField]
        private UILabel _nextTournamentNameLabel;

        [SerializeField]
        private UILabel _nextQualifyingNameLabel;

        [SerializeField]
        private UILabel _nextQualifyingDateLabel;

        [SerializeField]
        private UILabel _nextFinalsNameLabel;

        [SerializeField]
        private UILabel _nextFinalsDateLabel;

        [SerializeField]
        private NumberImage _topRankTeamNum;

        [SerializeField]
        private GameObject _topRankTeamNumRoot;

        [SerializeField]
        private UISprite _unstableTeamNum;

        [SerializeField]
        private NumberImage _additionalTeamNum;

        [SerializeField]
        private GameObject _additionalTeamNumRoot;

        [SerializeField]
        private GameObject _inNowInterleague;

        public GameObject root {
            get { return _root; }
        }

        /// <summary>
        /// Qualifying runs from the real league start to the day before the finals start; for
        /// example, finals on the 10th give an end date of the 9th. The next season's rows are
        /// filled the same way.
        /// </summary>
        public void Setup(SeasonLargeData currentSeason, SeasonLargeData nextSeason, BlockMinimumData blockData) {
            _tournamentNameLabel.text = string.Format(Localization.instance.Get("game_schedule_tournament_name_format"), currentSeason.GetSeasonNumber().ToString(), blockData.league.name);
            _qualifyingNameLabel.text = string.Format(Localization.instance.Get("game_schedule_qualifying_name_format"), blockData.name);
            _qualifyingDateLabel.text = GetDateFormatString(currentSeason.GetRealLeagueStartAt(), currentSeason.koshienStartedAt.AddDays(-1));

            _nextTournamentNameLabel.text = string.Format(Localization.instance.Get("game_schedule_tournament_name_format"), nextSeason.GetSeasonNumber().ToString(), blockData.league.name);
            _nextQualifyingNameLabel.text = string.Format(Localization.instance.Get("game_schedule_qualifying_name_format"), blockData.name);
            _nextQualifyingDateLabel.text = GetDateFormatString(nextSeason.GetRealLeagueStartAt(), nextSeason.koshienStartedAt.AddDays(-1));

            // Interleague rows are filled only when both labels exist and the season has both
            // interleague dates; otherwise they keep their scene text.
            if (_interleagueNameLabel != null && _interleagueDateLabel != null && currentSeason.interleagueStartAt != null && currentSeason.interleagueEndAt != null) {
                _interleagueNameLabel.text = string.Format(Localization.instance.Get("game_schedule_interleague_name_format"), blockData.name);
                _interleagueDateLabel.text = GetDateFormatString(currentSeason.interleagueStartAt.Value, currentSeason.interleagueEndAt.Value);
            }

            _finalsNameLabel.text = Localization.instance.Get("game_schedule_finals_name");
            _finalsDateLabel.text = DateTimeUtil.ParseToString(currentSeason.koshienStartedAt);

            _nextFinalsNameLabel.text = Localization.instance.Get("game_schedule_finals_name");
            _nextFinalsDateLabel.text = DateTimeUtil.ParseToString(nextSeason.koshienStartedAt);

            // Missing spot data counts as 0, and a count of 0 hides the top-rank number.
            int spotCount = MyUserData.Instance.koshienSpot != null ? MyUserData.Instance.koshienSpot.num : 0;
            _topRankTeamNum.SetNumber(spotCount);
            _topRankTeamNumRoot.SetActive(spotCount > 0);

            // The additional-team number appears only once the interleague has ended before now.
            // Otherwise the unstable sprite takes its place when the layout has an
            // additional-number root, and is hidden when the layout has none.
            if (MyUserData.Instance.koshienSpot != null
                && currentSeason.interleagueEndAt != null
                && currentSeason.interleagueEndAt < DateTimeUtil.Now
                && _additionalTeamNumRoot != null
                && _additionalTeamNum != null) {
                _additionalTeamNumRoot.SetActive(true);
                _additionalTeamNum.SetNumber(MyUserData.Instance.koshienSpot.additionalNum);
                if (_unstableTeamNum != null) {
                    _unstableTeamNum.gameObject.SetActive(false);
                }
            } else {
                if (_additionalTeamNumRoot != null) {
                    _additionalTeamNumRoot.SetActive(false);
                    if (_unstableTeamNum != null) {
                        _unstableTeamNum.gameObject.SetActive(true);
                    }
                } else {
                    if (_unstableTeamNum != null) {
                        _unstableTeamNum.gameObject.SetActive(false);
                    }
                }
            }

            if (_inNowInterleague != null) {
                _inNowInterleague.SetActive(currentSeason.IsInterleague());
            }
        }

        /// <summary>
        /// Returns start and end joined by a full-width tilde. It returns only the start text when
        /// end is not after start, or when both format to the same text.
        /// </summary>
        private string GetDateFormatString(DateTime start, DateTime end) {
            string startText = DateTimeUtil.ParseToString(start);
            if (start < end) {
                string endText = DateTimeUtil.ParseToString(end);
                if (startText != endText) {
                    return startText + "～" + endText;
                }
            }
            return startText;
        }
    }
    #region Members
    private CharacterSerifScene _characterSerif;
    private string _characterSerifMessage;
    #endregion

    public override BgmId bgmId {
        get { return BgmId.Common; }
    }

    #region Events
    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // as the scene file wired
        WireTaps("OnTapHistory", "OnTapRewardList", "OnTapHelp", "OnTapInterleagueInfo");
    }

    public override void InitAsync(System.Action onComplete) {
        // Both callbacks call base.InitAsync, so the scene finishes loading even when the request
        // fails. The failure path then hands the error to the system message handler and leaves
        // the schedule labels as set in the scene.
        GameServiceGenerated.New().List(() => {
            _todayWeather.UpdateTodayWeather();
            var blockData = MyUserData.Instance.GetBlockData();
            var currentSeason = MasterDataManager.currentSeason;
            var nextSeason = MasterDataManager.nextSeason;
            if (currentSeason.HasInterleague()) {
                _interleagueScheduleUI.root.SetActive(true);
                _interleagueScheduleUI.Setup(currentSeason, nextSeason, blockData);
                _normalScheduleUI.root.SetActive(false);
            } else {
                _normalScheduleUI.root.SetActive(true);
                _normalScheduleUI.Setup(currentSeason, nextSeason, blockData);
                _interleagueScheduleUI.root.SetActive(false);
            }
            base.InitAsync(onComplete);
        }, (meta) => {
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(meta);
        });
    }

    public override void StartScene() {
        _characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();

        GameState gameState = GameServiceGenerated.New().GetState();
        GameData gameData = gameState.GetInSessionGameCheckTime();
        // Fills the background fields of _characterSerifParam through out parameters, before Setup
        // below reads them.
        gameState.SetGameTopBackgroundAssetBundle(MasterDataManager.currentSeason, gameData, out _characterSerifParam.backgroundAssetBundleName, out _characterSerifParam.backgroundAtlasName, out _characterSerifParam.backgroundSpriteName, out _characterSerifParam.backgroundOptionAssetBundleName, out _characterSerifParam.backgroundOptionObjectName);

        // Today's weather selects a reporter NPC id; with no mapping the id becomes 0.
        if (!Obtero.Const.weatherReporterNpcIDs.TryGetValue(MyUserData.Instance.todayWeather, out _characterSerifParam.characterId)) {
            _characterSerifParam.characterId = 0;
        }
        // Id 0 falls back to the current cutie's id, and that character's name is passed to Setup
        // explicitly.
        if (_characterSerifParam.characterId == 0) {
            var currentCutie = MyUserData.Instance.GetCurrentCutieData();
            _characterSerifParam.characterId = currentCutie.id;
            _characterSerif.Setup(_characterSerifParam, currentCutie.name, _barWithTitleParam);
        } else {
            _characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
        }

        base.StartScene();

        // No game in session, or a practice game, uses the practice line. The format receives the
        // NPC name for the chosen id, plus the localized text keyed by weather_reporter_ and
        // today's weather in lowercase.
        var resourceName = (gameData == null || gameData.isPractice) ? "weather_reporter_serif_practice" : "weather_reporter_serif";
        _characterSerif.Appear(string.Format(Localization.instance.Get(resourceName),
            MasterDataManager.npcs[_characterSerifParam.characterId].name,
            Localization.instance.Get(string.Format("weather_reporter_{0}", MyUserData.Instance.todayWeather.ToString().ToLower()))
            ), null);
    }

    #endregion

    #region Events
    private void OnTapHelp() {
        SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutKoshientournament, true);
    }

    private void OnTapInterleagueInfo() {
        var eventData = MasterDataManager.GetCurrentInterleagueEvent();
        if (eventData != null) {
            // The current event's id is the event page parameter. With no current event, a dialog
            // says the page is out of date instead.
            SceneManager.Instance.ChangeScene<EventAssetBundleViewScene>(eventData.id, true);
        } else {
            SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("interleague_event_page_out_of_date_title"), Localization.instance.Get("interleague_event_page_out_of_date_message"), SystemMessageManager.DialogButtonType.Ok);
        }
    }

    private void OnTapHistory() {
        GameState gameState = GameServiceGenerated.New().GetState();
        // The season and league ids are written to the shared game state, since the scene change
        // itself passes a null parameter.
        gameState.koshienHistoryData.seasonId = MasterDataManager.currentSeason.id;
        gameState.koshienHistoryData.leagueId = MyUserData.Instance.league.id;
        SceneManager.Instance.ChangeScene<KoshienHistoryScene>(null, true);
    }

    private void OnTapRewardList() {
        GameState gameState = GameServiceGenerated.New().GetState();

        BlockMinimumData blockData = MasterDataManager.GetBlockData(gameState.block.id);
        SeasonLargeData seasonData = MasterDataManager.currentSeason;
        // GameSeasonTeamRankingAwardListScene.InitWithParam reads this TournamentInfo and loads
        // the awards for this season, the block's league and the block.
        var info = new GameSeasonTeamRankingAwardListScene.TournamentInfo(seasonData.id, blockData.leagueId, blockData.id);
        SceneManager.Instance.ChangeScene<GameSeasonTeamRankingAwardListScene>(info, true);
    }

    protected override CommonScene.NaviType GetNaviType() {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab() {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack() {
        SceneManager.Instance.BackScene();
    }

    protected override FooterParam GetFooterParam() {
        return new FooterParam(CommonScene.FooterType.Empty);
    }

    #endregion
}
