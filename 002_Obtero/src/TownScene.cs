/*
 * Drives the town map scene: it wires each building to a scene change, fills the stadium board or
 * the tournament panel from the game state, and shows mission, gacha, collection and tutorial
 * prompts. InitAsync loads the season's design atlas, then InitAfterLoadAtlas takes either a
 * tutorial path or, after the game list request, calls StadiumSetting; the successful paths end in
 * CoInitAsync, which builds the mob crowd before the base init completes. StadiumSetting hands off
 * to KoshienSetting while a non-practice tournament game is on. Both methods store _gamePlayAt,
 * which Update turns into an hours-and-minutes countdown using a shared cache of the last painted
 * values. A tutorial spotlight is tracked by isShowSpotlight and removed by any tap or by Format.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Logic;

public class TownScene : TransitionSceneRoot {
    /// <summary>
    /// 高校野球結構が開催中
    /// </summary>
    private const string koshienPanelName_Open = "img_town_tounament_a_";
    /// <summary>
    /// 高校野球結構試合状況表示
    /// </summary>
    private const string koshienPanelName_DuringGame = "img_town_tounament_c_";

    /// <summary>
    /// Ticker prefix once the day's game is over and the finished round has not passed the final
    /// round.
    /// </summary>
    private const string koshienPanelName_GameEnd = "img_town_tounament_d_";

    /// <summary>
    /// Ticker prefix once the finished round has gone past the final round.
    /// </summary>
    private const string koshienPanelName_EndTournament = "img_town_tounament_e_";

    /// <summary>
    /// _koshienMemberRamp sprite after the starting members are decided; the Off sprite below is
    /// shown while the next game still waits for them.
    /// </summary>
    private const string koshienMemberOn = "img_town_tounament_stamen_on";

    private const string koshienMemberOff = "img_town_tounament_stamen_off";

    /// <summary>
    /// Mini ticker prefixes for a practice game; the end variant is used once the finished round
    /// exceeds the final round.
    /// </summary>
    private const string practicePanelName_Open = "mini_img_town_tounament_a_";

    private const string practicePanelName_EndTournament = "mini_img_town_tounament_e_";

    [SerializeField]
    private UIAtlas _seasonKoshienDesignAtlas;

    [SerializeField]
    private Button _gameButton;

    [SerializeField]
    private GameObject _interleagueAirShip;

    [SerializeField]
    private Button _gachaButton;

    [SerializeField]
    private Button _extensionButton;

    [SerializeField]
    private Button _shopButton;

    [SerializeField]
    private Button _cafeButton;

    [SerializeField]
    private Button _collectionButton;

    [SerializeField]
    private Button _schoolButton;

    [SerializeField]
    private MobCrowd _mobCrowd;

    /// <summary>
    /// Hidden all together when the main tournament panel takes over the stadium.
    /// </summary>
    [SerializeField]
    private GameObject[] _stadiumObjects;

    /// <summary>
    /// Indexed by StadiumOnomatopeIndex, so it needs at least two entries: the decide-member effect
    /// first and the start-game effect second.
    /// </summary>
    [SerializeField]
    private GameObject[] _stadiumOnomatopes;

    /// <summary>
    /// Element 0 is the regular board and element 1 the interleague board; the stadiumBoard
    /// property and Init choose between them by the same rule.
    /// </summary>
    [SerializeField]
    private StadiumBoard[] _stadiumBoards;

    [SerializeField]
    private GameObject _collectionNotificationRoot;

    [SerializeField]
    private GameObject _koshienRoot; // 高校野球の経過表示のルート

    /// <summary>
    /// Shown only for the next-game and decide-member states; while it is active, Update writes the
    /// countdown into _koshienTimer.
    /// </summary>
    [SerializeField]
    private GameObject _koshienDuringGameRoot; // 以前の数値で進行している「○回表」表示のルート

    [SerializeField]
    private UISprite _koshienRoundSprite; // 高校野球 進行を表示するスプライト

    [SerializeField]
    private UILabel _koshienSectionLabel; // 高校野球 何日目かを表示する用

    [SerializeField]
    private UISprite _koshienMemberRamp;

    [SerializeField]
    private NumberImage _koshienTimer;

    [SerializeField]
    private UISpriteAnimation _tickerSprite;

    [SerializeField]
    private GameObject _practiceRoot; // 練習大会の経過表示のルート

    [SerializeField]
    private UISpriteAnimation _miniTickerSprite;

    [SerializeField]
    private GameObject _getMission;
    [SerializeField]
    private GameObject _clearMission;
    [SerializeField]
    private GameObject _cumulativeClearMission;
    [SerializeField]
    private GameObject _cumulativeCompleteMission;

    [SerializeField]
    private GameObject _gachaNearlyFinished;
    [SerializeField]
    private GameObject _collectionNearlyFinished;
    [SerializeField]
    private GameObject _passwordPublishWarning;

    [SerializeField]
    private UISprite _schoolIcon;

    [SerializeField]
    private GameObject _farmOfferBalloon;

    // 高校野球関連のスプライト切替用データ
    private readonly string[] koshienRoundSprite32 = {
        string.Empty,     // 当該インデックスにない場合のデータ
        "img_town_tounament_1",      // 回戦
        "img_town_tounament_2",
        "img_town_tounament_semi_final_2",
        "img_town_tounament_semi_final_1",
        "img_town_tounament_final",
    };   // 決勝

    // 高校野球関連のスプライト切替用データ
    private readonly string[] koshienRoundSprite64 = {
        string.Empty,     // 当該インデックスにない場合のデータ
        "img_town_tounament_1",      // 回戦
        "img_town_tounament_2",
        "img_town_tounament_3",
        "img_town_tounament_semi_final_2",
        "img_town_tounament_semi_final_1",
        "img_town_tounament_final",
    };  // 決勝

    // 高校野球関連のスプライト切替用データ
    private readonly string[] koshienRoundSprite128 = {
        string.Empty, // 当該インデックスにない場合のデータ
        "img_town_tounament_1", // 回戦
        "img_town_tounament_2",
        "img_town_tounament_3",
        "img_town_tounament_4",
        "img_town_tounament_semi_final_2",
        "img_town_tounament_semi_final_1",
        "img_town_tounament_final", // 決勝
    };
    /// <summary>
    /// Last hour and minute written to a countdown. -1 can never equal a component of a positive
    /// TimeSpan, so the first Update after a reset always repaints. The pair is shared by the
    /// stadium timer and the tournament timer.
    /// </summary>
    private int _minuteLastUpdated = -1;

    private int _hourLastUpdated = -1;

    #region 背景
    [SerializeField] private AssetBundleSprite _backgroundSprite;
    /// <summary>
    /// Formatted with the lower-cased name of today's WeatherAttribute to give the background asset
    /// bundle name.
    /// </summary>
    private const string backgroundABNameBase = "background_town_new_{0}";
    private const string backgroundAtlas = "TownGBCompressedAtlas";
    private const string backgroundSpriteName = "base";
    #endregion

    // スタジアム表示用
    private enum StadiumInfoIndex {
        /// <summary>
        /// Each member's ordinal indexes StadiumBoard.stadiumInfoObjects, so this order must match
        /// the board's objects.
        /// </summary>
        Offseason,
        BeforeMatching,
        NoneGame,
        AllGameEnd,
        NextGame,
        DecideMember,
        DuringGame,
        GameEnd,
		/// <summary>
		/// Null is both the number of info objects a built board gets (eight) and the default
		/// argument that makes StadiumSetting work out the state from the game data.
		/// </summary>
		Null,
    }

    private enum StadiumOnomatopeIndex {
        /// <summary>
        /// Ordinals index _stadiumOnomatopes.
        /// </summary>
        DecideMember,
        StartGame,
    }

    // 高校野球情報表示用
    private enum KoshienInfoIndex {
        Open,           // 高校野球開催中
        NextGame,       // 次試合案内
        DecideMember,   // スタメン案内
        DuringGame,     // 試合中
        GameEnd,        // 本日の試合が終了/
        EndTournament,  // 大会が終了
    }
    /// <summary>
    /// Start time the countdowns run toward; StadiumSetting or KoshienSetting set it from the
    /// game's playAt before Update reads it.
    /// </summary>
    private DateTime _gamePlayAt;

    /// <summary>
    /// True while a tutorial spotlight is up and the layer is changed; OnTapButton and Format both
    /// undo the spotlight and clear this flag.
    /// </summary>
    private bool isShowSpotlight = false;
    /// <summary>
    /// Button tag that NormalTalkComplete spotlights after a tutorial talk; InitAfterLoadAtlas sets
    /// it just before the talk opens.
    /// </summary>
    private TutorialManager.TagName tagName;

    /// <summary>
    /// Serializable, so its private fields can be filled in the inspector; the public properties
    /// only read them.
    /// </summary>
    [System.Serializable]
    private class StadiumBoard {
        [SerializeField]
        private GameObject _root;

        [SerializeField]
        private GameObject[] _stadiumInfoObjects;

        [SerializeField]
        private GameObject _timerRoot;

        [SerializeField]
        private NumberImage _stadiumTimer;

        public GameObject root {
            get { return this._root; }
        }

        public GameObject[] stadiumInfoObjects {
            get { return this._stadiumInfoObjects; }
        }

        public GameObject timerRoot {
            get { return this._timerRoot; }
        }

        public NumberImage stadiumTimer {
            get { return this._stadiumTimer; }
        }

        // The scene file held a board's objects: an info object for each StadiumInfoIndex up to
        // GameEnd, and the timer with its number.
        public static StadiumBoard Build(Transform parent) {
            // Builds a board in code: a root under the parent, one named child per stadium state,
            // and a timer.
            StadiumBoard board = new StadiumBoard();
            board._root = NewChild(parent, "_root");
            // (int)StadiumInfoIndex.Null is 8, so this gives one slot to each state from Offseason
            // to GameEnd; slot 2, for example, gets a child named "NoneGame".
            board._stadiumInfoObjects = new GameObject[(int)StadiumInfoIndex.Null];
            for (int i = 0; i < board._stadiumInfoObjects.Length; i++) {
                board._stadiumInfoObjects[i] = NewChild(board._root.transform, ((StadiumInfoIndex)i).ToString());
            }
            board._timerRoot = NewChild(board._root.transform, "_timerRoot");
            // The timer is an instance of the "NumberImage" prefab loaded from Resources and added
            // under the timer root; its NumberImage component becomes the countdown display.
            board._stadiumTimer = NGUITools.AddChild(board._timerRoot, Resources.Load<GameObject>("NumberImage")).GetComponent<NumberImage>();
            return board;
        }
    }

    /// <summary>
    /// Creates an empty, named GameObject and parents it under the given transform.
    /// </summary>
    private static GameObject NewChild(Transform parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// Evaluated on every access rather than cached, so it follows the current season; the
    /// interleague board is used only after the tutorial has been passed.
    /// </summary>
    private StadiumBoard stadiumBoard {
        get {
            bool isPassedTutorial = Obtero.Models.Data.MyUserData.Instance.IsPassedTutorial();
            if (MasterDataManager.currentSeason.IsInterleague() && isPassedTutorial) {
                return _stadiumBoards[1];
            } else {
                return _stadiumBoards[0];
            }
        }
    }

    public override bool triggerGC
    {
        get { return true; }
    }

    public override bool clearHistory
    {
        get { return true; }
    }

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // relativeScenes is assigned before base.Awake runs.
        base.Awake();
        // The scene file wired the buildings' taps: the buttons', and a UIButtonMessage on the
        // tournament panels and on the setting and wiki buttons, made here as no field names them.
        _gameButton.onClicked = OnTapGame; _gachaButton.onClicked = OnTapGacha; _extensionButton.onClicked = OnTapExtension; _shopButton.onClicked = OnTapShop;
        _cafeButton.onClicked = OnTapCafe; _collectionButton.onClicked = OnTapCollection; _schoolButton.onClicked = OnTapSchool;
        // Buttons and handler names pair up by position, and the handlers are given as strings, so
        // renaming OnTapPractice, OnTapSetting or OnWikiLinkButtonClick means changing these
        // strings too. Both tournament roots open the practice handler.
        GameObject[] buttons = { _koshienRoot, _practiceRoot, NewChild(transform, "_settingButton"), NewChild(transform, "_wikiLinkButton") };
        string[] handlers = { "OnTapPractice", "OnTapPractice", "OnTapSetting", "OnWikiLinkButtonClick" };
        WireTaps(buttons, handlers);
        // It held the stadium's two boards (regular, interleague), its two onomatopes, and the
        // game button's sprite.
        if (_stadiumBoards.Length == 0) _stadiumBoards = new StadiumBoard[] { StadiumBoard.Build(transform), StadiumBoard.Build(transform) };
        if (_stadiumOnomatopes.Length == 0) _stadiumOnomatopes = new GameObject[] { NewChild(transform, "_decideMember"), NewChild(transform, "_startGame") };
        // StadiumSetting reads a UISprite from the game button and uses it directly, so one is
        // added if it is missing.
        if (_gameButton.GetComponent<UISprite>() == null) _gameButton.gameObject.AddComponent<UISprite>();
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

	// Androidの戻るボタンが押された時の反応
	public override void OnAndroidBackButton() {
		// ゲームを閉じるダイアログを表示
		SystemMessageManager.Instance.ConfirmApplicationQuit();
	}

    /// <summary>
    /// 初期化
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        // The season design number selects which town atlas bundle loads; during the tutorial the
        // default design is used instead.
        int season = MasterDataManager.currentSeason.GetKoshienDesignNumber();

        // チュートリアル中はページデザインシーズンは常にデフォルト
        if (!MyUserData.Instance.IsPassedTutorial()) {
            season = SeasonLargeData.defaultKoshienDesignNumber;
        } else if (Obtero.Models.Data.MyUserData.Instance.GetAdCount == -1) {
            // A stored count of -1 means the ad count has not been fetched yet; the request runs
            // alongside the atlas load and is not awaited.
            CheckAdCount();
        }

        AssetBundleAtlasSetting seasonKoshienDesignAtlasSetting = new AssetBundleAtlasSetting();
        // With a design number of 3, for example, the bundle name becomes
        // "season_design_atlas_town_3", which is loaded into the serialized atlas target under the
        // name TownAtlas.
        seasonKoshienDesignAtlasSetting.assetBundleName = string.Format("season_design_atlas_town_{0}", season);
        seasonKoshienDesignAtlasSetting.atlasName = "TownAtlas";
        seasonKoshienDesignAtlasSetting.targetAtlas = _seasonKoshienDesignAtlas;

        // The success flag is ignored, so the rest of init runs whether or not the atlas loaded.
        LoadAssetBundleAtlas((bool success) => { InitAfterLoadAtlas(onComplete); }, new AssetBundleAtlasSetting[] { seasonKoshienDesignAtlasSetting });
    }

    /// <summary>
    /// 広告視聴回数の取得
    /// </summary>
    private void CheckAdCount() {
        // On failure only an error dialog opens and nothing is stored, so GetAdCount stays -1 and
        // the next InitAsync asks again.
        AdServiceGenerated.New().AdCount(1, OnSuccessCheckCount,
            meta => {
                DialogWindow.Open("發生例外", "無法取得次數");
            });
    }

    /// <summary>
    /// 広告視聴回数の取得が成功した時
    /// </summary>
    /// <param name="todayTotalTimes">総回数</param>
    /// <param name="todayRemainingTimes">残り回数</param>
    private void OnSuccessCheckCount(int todayTotalTimes, int todayRemainingTimes) {
        // The total and remaining counts are written together, and only on success.
        MyUserData.Instance.GetAdTotal = todayTotalTimes;
        MyUserData.Instance.GetAdCount = todayRemainingTimes;
    }

    private void InitAfterLoadAtlas(System.Action onComplete)
    {
        // The school icon's sprite depends on isAppleGuard; MakePixelPerfect then resizes the icon
        // to the chosen sprite.
        if (ApplicationLogic.Instance.isAppleGuard) {
            _schoolIcon.spriteName = "map_screen_btn_school";
        } else {
            _schoolIcon.spriteName = "map_screen_btn_school_help";
        }
        _schoolIcon.MakePixelPerfect();

        WeatherAttribute weather = MyUserData.Instance.todayWeather;
        // The weather enum name is lower-cased before it is placed into background_town_new_{0}.
        string abName = string.Format(backgroundABNameBase, weather.ToString().ToLower());
        _backgroundSprite.UpdateSpriteName(abName, backgroundAtlas, backgroundSpriteName);

        if (!MyUserData.Instance.IsPassedTutorial()) {
            // チュートリアル期間中

            StoryData story = null;
            Button.ButtonParams buttonParams = null;

            TalkBase.TalkCompleteDelegate onTalkComplete = this.NormalTalkComplete;
            // The game tutorial forces the in-game board and queues a talk whose completion
            // spotlights the game button.
            if (MyUserData.Instance.IsInGameTutorial()) {
                StadiumSetting(StadiumInfoIndex.DuringGame);
                story = StoryData.CreateStory(Localization.instance.Get("tut_serif_game_town_before"), 201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Joy);
                tagName = TutorialManager.TagName.TutorialTownGame;
                SetTutorialStory(story, onTalkComplete, buttonParams);
                StartCoroutine(CoInitAsync(onComplete));
            }
            // ガチャのチュートリアル時にはチェックポイントを設置する
            else if (MyUserData.Instance.IsInGachaTutorial()) {
                // In the gacha tutorial, the checkpoint must be passed on the server before init
                // continues. On error the base init finishes without building the mob crowd, and
                // then the error is handled.
                StadiumSetting(StadiumInfoIndex.NoneGame);

                TutorialServiceGenerated.New().PassCheckPoint(TutorialService.CheckPoint.BeforeGacha, () => {
                    TutorialManager.Instance.ChangeCameraLayer();
                    StartCoroutine(CoInitAsync(onComplete));
                },
                metadata => { base.InitAsync(onComplete); SystemMessageManager.Instance.HandleError(metadata);});
            }
            else {
                // Any other tutorial step shows the no-game board with no talk.
                StadiumSetting(StadiumInfoIndex.NoneGame);

                StartCoroutine(CoInitAsync(onComplete));
            }

			// Returning here keeps tutorial players away from the game list request below.
			return;
		}

		// 初回チュートリアル合理化タスクにより、試合試合を成立させる為に一回試合リストのAPIを叩く
        GameServiceGenerated.New().List(() => {
            // StadiumSetting reads the game service state, so it runs only after the list request
            // succeeds; on failure the base init completes without stadium setup and the error is
            // handled.
            StadiumSetting();

            // In the extension tutorial phase, the welcome story from the extension tutorial state
            // is shown and the extension button becomes the spotlight target.
            if(MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert)){
                ExtensionTutorialState state = TutorialServiceGenerated.New().GetExtensionTutorialState();
                StoryData story = null;
                Button.ButtonParams buttonParams = null;

                TalkBase.TalkCompleteDelegate onTalkComplete = this.NormalTalkComplete;
                story = state.storyInfo.townExtensionWellcome;
                tagName = TutorialManager.TagName.TutorialTownExtension;
                SetTutorialStory(story, onTalkComplete, buttonParams);
            }
            StartCoroutine(CoInitAsync(onComplete));
        },
        meta => { base.InitAsync(onComplete); SystemMessageManager.Instance.HandleError(meta);});
    }

    private System.Collections.IEnumerator CoInitAsync(System.Action onComplete)
    {
        // The crowd is fully created before base.InitAsync reports completion through onComplete.
        yield return StartCoroutine(_mobCrowd.CoCreate());
        base.InitAsync(onComplete);
    }

    private void SetTutorialStory(StoryData story, TalkBase.TalkCompleteDelegate onTalkComplete, Button.ButtonParams buttonParams) {
        // A null story opens no talk and leaves the camera layer alone.
        if (story != null) {
            TutorialManager.Instance.ChangeCameraLayer();
            TalkLargeScene.Open(story, onTalkComplete, null, TalkSceneBase.CloseType.Auto, true, buttonParams);
        }
    }

    private void KoshienSetting() {
        KoshienInfoIndex index = KoshienInfoIndex.Open;
        GameState gameState = GameServiceGenerated.New().GetState();
        // Current session game after a time check; when it is null, only the tournament progress
        // decides the panel.
        GameData gameData = gameState.GetInSessionGameCheckTime();
        // 試合状態が最終状態で、達成済みの場合には進行中表示を行わない
        if (gameData != null && gameData.gameStatus >= GameData.GameStatus.AfterDecideStartingMember) {
            // A game at or past the decide-member status (this relies on the GameStatus ordering)
            // whose end time has passed and whose completion was already shown is treated as no
            // game, so the tournament-end check below decides instead.
            if (DateTimeUtil.Now > gameData.GetEndAt() && MyUserData.Instance.gameReadData.IsShownCompleteGame(gameData)) {
                gameData = null;
            }
        }
        // 高校野球 本表示判定
        SeasonLargeData season = MasterDataManager.currentSeason;
        // Before matching, the open panel wins over any game data.
        if (gameState.scheduleStatus == GameData.ScheduleStatus.BeforeMatching) {
            // マッチング前
            index = KoshienInfoIndex.Open;
        } else if (gameData != null && gameData.koshienGame != null) {
            // 経過表示
            switch (gameData.gameStatus) {
                case GameData.GameStatus.BeforeDecideStartingMember: // スタメン決め前
                    index = KoshienInfoIndex.NextGame;
                    break;
                case GameData.GameStatus.AfterDecideStartingMember: // スタメン決め後
                    index = KoshienInfoIndex.DecideMember;
                    break;
                case GameData.GameStatus.WaitingInning: // イニング終了後
                case GameData.GameStatus.PlayInning: // 試合中
                    index = KoshienInfoIndex.DuringGame;
                    break;
                case GameData.GameStatus.WaitingDeploy: // 守備配置決め待機
                case GameData.GameStatus.EndGame: // 終了
                    // 終わりの判定
                    long showenInning = MyUserData.Instance.gameReadData.GetShowen(gameData.id);
                    // 前回に表示したイニング数と現在イニング数と試合終了時間の関係性でイニング確認表示を行うようにする
                    if (showenInning < gameData.currentInning && gameData.currentInning < 9
                        && DateTimeUtil.Now < gameData.GetEndAt()) {
                        // Same rule as StadiumSetting: the in-progress panel stays while there is
                        // an inning the player has not seen, the current inning is below 9 and the
                        // end time has not passed. For example, shown inning 4, current inning 6,
                        // before the end gives DuringGame; with current inning 9 it falls through
                        // to the end checks.
                        index = KoshienInfoIndex.DuringGame;
                    } else if (season.koshienFinishedRound > KoshienData.GetFinalRound(MasterDataManager.currentSeason.id, MyUserData.Instance.league.id)) {
                        index = KoshienInfoIndex.EndTournament; // 大会終了済みあらば
                    } else {
                        index = KoshienInfoIndex.GameEnd; // 試合終了表示
                    }
                    break;
                default:
                    index = KoshienInfoIndex.Open;
                    break;
            }
        } else if (season.koshienFinishedRound >= KoshienData.GetFinalRound(MasterDataManager.currentSeason.id, MyUserData.Instance.league.id)) {
            // Without a game the test is >=, so a finished round equal to the final round already
            // shows the end panel.
            index = KoshienInfoIndex.EndTournament; // 大会終了済みあらば
        } else {
            index = KoshienInfoIndex.Open;
        }

        // 背景の表示状態を下げておく
        _koshienDuringGameRoot.gameObject.SetActive(false);
        // The progress root and the ticker both start hidden; each case below turns on only what
        // it uses.
        _tickerSprite.gameObject.SetActive(false);

        switch (index) {
            case KoshienInfoIndex.Open:
            default: // 開催中表示
                _tickerSprite.gameObject.SetActive(true);
                _tickerSprite.namePrefix = koshienPanelName_Open;
                break;
            case KoshienInfoIndex.NextGame:
            case KoshienInfoIndex.DecideMember:
                // These two indexes are set only in the game branch above, where gameData is
                // non-null.
                if (gameData != null) {
                    LeagueMinimumData league = MyUserData.Instance.league;
                    _koshienDuringGameRoot.SetActive(true);
                    if (gameData.koshienGame != null) {
                        // The section name comes from Const.koshienSectionName, indexed by the
                        // game's section.
                        _koshienSectionLabel.text = string.Format(Localization.instance.Get("koshien_section_name_text"),
                            Obtero.Const.koshienSectionName[gameData.koshienGame.section]);
                        string koshienRoundSpriteName = string.Empty;
                        // The entry team count chooses the round sprite table: above
                        // koshienRound6EntryNum the eight-entry table, above koshienRound5EntryNum
                        // the seven-entry one, otherwise the six-entry one. Index 0 of each table
                        // is empty and the round indexes it directly, so in the six-entry table
                        // round 3 shows semi_final_2 and round 5 shows the final.
                        int teamNum = KoshienData.GetEntryTeamCount(season.id, league.id);
                        if (teamNum > Obtero.Const.koshienRound6EntryNum) {
                            koshienRoundSpriteName = koshienRoundSprite128[gameData.koshienGame.round];
                        } else if (teamNum > Obtero.Const.koshienRound5EntryNum) {
                            koshienRoundSpriteName = koshienRoundSprite64[gameData.koshienGame.round];
                        } else {
                            koshienRoundSpriteName = koshienRoundSprite32[gameData.koshienGame.round];
                        }
                        _koshienRoundSprite.spriteName = koshienRoundSpriteName;
                    }
                    // The round sprite is resized even when no new sprite was set.
                    _koshienRoundSprite.MakePixelPerfect();
                    // The Off lamp shows while members are still to be decided, and the On lamp
                    // once they are.
                    _koshienMemberRamp.spriteName = (index == KoshienInfoIndex.NextGame) ? koshienMemberOff : koshienMemberOn;
                    _koshienMemberRamp.MakePixelPerfect();
                    _gamePlayAt = gameData.playAt;
                }
                // Called directly so the countdown appears at once instead of on the next frame.
                Update();
                break;
            case KoshienInfoIndex.DuringGame: // 回へ進行表示中
                _tickerSprite.gameObject.SetActive(true);
                _tickerSprite.namePrefix = koshienPanelName_DuringGame;
                break;
            case KoshienInfoIndex.GameEnd:
                _tickerSprite.gameObject.SetActive(true);
                _tickerSprite.namePrefix = koshienPanelName_GameEnd;
                break;
            case KoshienInfoIndex.EndTournament: // 大会すでに終了済み
                _tickerSprite.gameObject.SetActive(true);
                _tickerSprite.namePrefix = koshienPanelName_EndTournament;
                break;
        }
    }

    /// <summary>
    /// Hides every stadium element first, then shows only those for the chosen state. Pass an index
    /// to force a board state, as the tutorial does, or leave the default Null to work it out from
    /// the game state.
    /// </summary>
    private void StadiumSetting(StadiumInfoIndex index = StadiumInfoIndex.Null) {
        // スタジアム上部のオノマトペ
        foreach (GameObject onomatope in _stadiumOnomatopes) {
            onomatope.SetActive(false);
        }

        // スタジアムのボード　配置計算
        foreach (GameObject infoObject in stadiumBoard.stadiumInfoObjects) {
            infoObject.SetActive(false);
        }
        // The timer root starts hidden; only the two pre-game states turn it back on, which is
        // what lets Update write into it.
        stadiumBoard.timerRoot.SetActive(false);

        _interleagueAirShip.SetActive(false);

        _practiceRoot.SetActive(false);

        // ガチャはとりあえずインターリーグの画像に切り替えない
        bool isInterleague = false;
        // isInterleague stays false during the tutorial and while the tournament is open, so the
        // interleague game icon appears only in a regular season with no tournament.
        bool isPassedTutorial = MyUserData.Instance.IsPassedTutorial();
        if (isPassedTutorial) {
            _koshienRoot.gameObject.SetActive(false);
            if (MasterDataManager.currentSeason.isKoshienOpen) { // 本番・練習大会の開催判定
                GameState gameState = GameServiceGenerated.New().GetState();
                GameData gameData = gameState.GetInSessionGameCheckTime();
                // A practice game keeps the normal stadium board and adds the small practice
                // panel.
                if (gameData != null && gameData.isPractice) {
                    _practiceRoot.SetActive(true);
                    // Tournament end for the practice panel uses the strict greater-than test.
                    bool isEndTournament = MasterDataManager.currentSeason.koshienFinishedRound > KoshienData.GetFinalRound(MasterDataManager.currentSeason.id, MyUserData.Instance.league.id);
                    _miniTickerSprite.namePrefix = isEndTournament ? practicePanelName_EndTournament : practicePanelName_Open;
                } else {
                    // A main tournament game replaces the stadium: the stadium objects are hidden,
                    // KoshienSetting fills the panel, the board root is hidden, and the method
                    // returns before the game button sprite or the board state is touched.
                    _koshienRoot.gameObject.SetActive(true);
                    foreach (GameObject stadiumObject in _stadiumObjects) {
                        stadiumObject.SetActive(false);
                    }
                    KoshienSetting();
                    stadiumBoard.root.SetActive(false);
                    return;
                }
            } else {
                // Outside the tournament, the airship appears only in an interleague season.
                isInterleague = MasterDataManager.currentSeason.IsInterleague();
                _interleagueAirShip.SetActive(isInterleague);
            }
        } else {
            // チュートリアルの最中には、あえて表示調整を行わない
            _koshienRoot.gameObject.SetActive(false);
        }

        GameState state = GameServiceGenerated.New().GetState();
        // The order of the checks matters: offseason, then before matching, then no games, then
        // all games ended, and only then the session game's status.
        if (index == StadiumInfoIndex.Null) {
            if (state.scheduleStatus == GameData.ScheduleStatus.Offseason) {
                // オフシーズン中
                index = StadiumInfoIndex.Offseason;
            } else if (state.scheduleStatus == GameData.ScheduleStatus.BeforeMatching) {
                // マッチング中
                index = StadiumInfoIndex.BeforeMatching;
            } else if (state.games.Count <= 0) {
                // 試合有りのパターンが0の時
                index = StadiumInfoIndex.NoneGame;
            } else if (state.IsAllGameEnd()) {
                // 全日程消化済み.
                index = StadiumInfoIndex.AllGameEnd;
            } else {
                // This branch runs only when games exist and not all of them have ended.
                GameData inSessionGame = state.GetInSessionGameCheckTime();
                switch (inSessionGame.gameStatus) {
                // Both pre-game states show the timer and call Update right away, so the countdown
                // is painted immediately.
                case GameData.GameStatus.BeforeDecideStartingMember: // スタメン決め前
                    _gamePlayAt = inSessionGame.playAt;
                    stadiumBoard.timerRoot.SetActive(true);
                    index = StadiumInfoIndex.NextGame;
                    Update();
                    break;
                case GameData.GameStatus.AfterDecideStartingMember: // スタメン決め後
                    _gamePlayAt = inSessionGame.playAt;
                    stadiumBoard.timerRoot.SetActive(true);
                    _stadiumOnomatopes[(int)StadiumOnomatopeIndex.DecideMember].SetActive(true);
                    index = StadiumInfoIndex.DecideMember;
                    Update();
                    break;
                case GameData.GameStatus.WaitingInning: // イニング終了後
                case GameData.GameStatus.PlayInning: // 試合中
                    _stadiumOnomatopes[(int)StadiumOnomatopeIndex.StartGame].SetActive(true);
                    index = StadiumInfoIndex.DuringGame;
                    break;
                case GameData.GameStatus.WaitingDeploy: // 守備配置決め待機。守備配置待機中は試合中表示
                case GameData.GameStatus.EndGame: // 終了
                    // 終わりの判定
                    long showenInning = MyUserData.Instance.gameReadData.GetShowen(inSessionGame.id);
                    // 前回に表示したイニング数と現在イニング数と試合終了時間の関係性でイニング確認表示を行うようにする
                    if (showenInning < inSessionGame.currentInning
                        && inSessionGame.currentInning < 9
                        && DateTimeUtil.Now < inSessionGame.GetEndAt()) {
                        // A finished or deploy-waiting game keeps the in-game board and the
                        // start-game effect while the unseen-inning rule holds; otherwise the
                        // board shows the game as ended.
                        _stadiumOnomatopes[(int)StadiumOnomatopeIndex.StartGame].SetActive(true);
                        index = StadiumInfoIndex.DuringGame;
                    } else {
                        index = StadiumInfoIndex.GameEnd;
                    }
                    break;
                default:
                    // Any other status shows the ended board.
                    index = StadiumInfoIndex.GameEnd;
                    break;
                }
            }
            
        }

        UISprite gameButtonSprite = _gameButton.GetComponent<UISprite>();
        if (isInterleague) {
            gameButtonSprite.spriteName = "map_icon_inter_league";
        } else {
            // The off-season icon is used only when the index is Offseason.
            gameButtonSprite.spriteName = (index == StadiumInfoIndex.Offseason) ? "map_icon_off_season" : "map_icon";
        }
        gameButtonSprite.MakePixelPerfect();

        // Exactly one info object ends up active; the index is below Null here, because every path
        // above sets a concrete state.
        stadiumBoard.stadiumInfoObjects[ (int)index ].SetActive(true);   
    }


    /// <summary>
    /// マイページのミッション進捗状況表示
    /// </summary>
    public void SetMissionPorgressInfo(List<UserMissionProgressLargeData> userMissionProgressList)
    {
        MissionStatus missionStatus;
        // With bulk completion enabled, two passes run: one for ordinary clears and one for
        // cumulative states.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete)) {
            missionStatus = GetMissionStatus(userMissionProgressList, isCumulate: false);
            _clearMission.SetActive(missionStatus == MissionStatus.Clear);
            missionStatus = GetMissionStatus(userMissionProgressList, isCumulate: true);
            _cumulativeClearMission.SetActive(missionStatus == MissionStatus.CumulativeClear);
            _cumulativeCompleteMission.SetActive(missionStatus == MissionStatus.CumulativeComplete);
            // When the clear badge is showing, both cumulative badges are moved to local x = 70.
            if (_clearMission.activeSelf) {
                _cumulativeClearMission.transform.localPosition = new Vector3(70f, 0f, 0f);
                _cumulativeCompleteMission.transform.localPosition = new Vector3(70f, 0f, 0f);
            }
        }
        else {
            // Without bulk completion, any cleared mission shows the clear badge and the
            // cumulative badges stay hidden.
            missionStatus = GetMissionStatusOff(userMissionProgressList);
            _clearMission.SetActive(missionStatus == MissionStatus.Clear);
            _cumulativeClearMission.SetActive(false);
            _cumulativeCompleteMission.SetActive(false);
        }
        // Uses the status from the last pass. With bulk completion that is the cumulative pass, so
        // the new-mission badge shows only if some mission is unread, none is cumulatively cleared
        // or completed, and no clear badge is up.
        _getMission.SetActive(missionStatus == MissionStatus.Unread && !_clearMission.activeSelf);

    }

    /// <summary>
    /// Scans the list in order and returns the strongest status found.
    /// </summary>
    private MissionStatus GetMissionStatus (List<UserMissionProgressLargeData> userMissionProgressList, bool isCumulate) {
        MissionStatus missionStatus = MissionStatus.None;

        // ミッションがnullのときは未受け取り状態
        if (userMissionProgressList != null) {
            // Cumulative pass: a Completed entry returns at once; a Cleared entry sets
            // CumulativeClear, overwriting an earlier Unread, and later entries cannot turn it
            // back.
            foreach (var userMissionProgress in userMissionProgressList) {
                if (isCumulate) {
                    if (userMissionProgress.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.Completed) {
                        return MissionStatus.CumulativeComplete;
                    }
                    else if (userMissionProgress.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.Cleared) {
                        missionStatus = MissionStatus.CumulativeClear;
                    }
                }
                else {
                    // Ordinary pass: the first entry with no cumulative status and a Cleared
                    // status returns Clear at once.
                    if (userMissionProgress.cumulateStatus == (int)UserMissionProgressLargeData.CumulateStatus.None &&
                        userMissionProgress.status == (int)UserMissionProgressLargeData.Status.Cleared) {
                        return MissionStatus.Clear;
                    }

                }
                // Unread is recorded only while nothing stronger has been found; for example, both
                // [unread, cumulative-cleared] and [cumulative-cleared, unread] end as
                // CumulativeClear.
                if (missionStatus == MissionStatus.None && !userMissionProgress.HasRead()) {
                    missionStatus = MissionStatus.Unread;
                }
            }
        }

        // A null or empty list returns None.
        return missionStatus;
    }

    /// <summary>
    /// Like GetMissionStatus, but it uses IsCleared and has no cumulative states; the first cleared
    /// entry returns Clear.
    /// </summary>
    private MissionStatus GetMissionStatusOff(List<UserMissionProgressLargeData> userMissionProgressList) {
        MissionStatus missionStatus = MissionStatus.None;
        // ミッションがnullのときは未受け取り状態
        if (userMissionProgressList != null) {
            foreach (var userMissionProgress in userMissionProgressList) {
                if (userMissionProgress.IsCleared()) {
                    return MissionStatus.Clear;
                }
                if (missionStatus == MissionStatus.None && !userMissionProgress.HasRead()) {
                    missionStatus = MissionStatus.Unread;
                }
            }
        }
        return missionStatus;
    }

    public void SetGachaStateInfoDisplay() {
        // The badge field is optional; when it is unassigned, nothing is shown or hidden.
        if (_gachaNearlyFinished != null) {
            _gachaNearlyFinished.SetActive(MyUserData.Instance.HasTicketOfNearlyFinishedGacha());
        }
    }

    public void SetCollectionStateInfoDisplay() {
        if (_collectionNearlyFinished != null) {
            _collectionNearlyFinished.SetActive(MyUserData.Instance.CanExcangeNearlyFinishedCollection());
        }
    }

    /// <summary>
    /// Runs every frame as a Unity message and is also called directly by the setting methods; each
    /// block works only while its root is active.
    /// </summary>
    private void Update()
    {
        if (stadiumBoard.timerRoot.activeSelf) {
            System.DateTime now = DateTimeUtil.Now;
            int tmpHour = 0;
            int tmpMinute = 0;
            // After the start time the countdown holds at 00:00.
            if (now < _gamePlayAt) {
                TimeSpan ts = _gamePlayAt - now;
                // Hours is the TimeSpan's hours component, not its total hours, so a gap of 25 h
                // 10 min shows as 01:10.
                tmpHour = ts.Hours;
                tmpMinute = ts.Minutes;
            }
            // The number image is rewritten only when the hour or the minute changes, not every
            // frame.
            if (_hourLastUpdated != tmpHour || _minuteLastUpdated != tmpMinute) {
                string timerStr = string.Format("{0:00}:{1:00}", tmpHour, tmpMinute);
                stadiumBoard.stadiumTimer.SetNumberFormat(timerStr);
                _minuteLastUpdated = tmpMinute;
                _hourLastUpdated = tmpHour;
            }
        }

        // 回へ進行表示
        if (_koshienDuringGameRoot.activeSelf) {
            System.DateTime now = DateTimeUtil.Now;
            int tmpHour = 0;
            int tmpMinute = 0;
            if (now < _gamePlayAt) {
                TimeSpan ts = _gamePlayAt - now;
                tmpHour = ts.Hours;
                tmpMinute = ts.Minutes;
            }
            // Shares _hourLastUpdated and _minuteLastUpdated with the stadium timer block above.
            if (_hourLastUpdated != tmpHour || _minuteLastUpdated != tmpMinute) {
                string timerStr = string.Format("{0:00}:{1:00}", tmpHour, tmpMinute);
                _koshienTimer.SetNumberFormat(timerStr);
                _minuteLastUpdated = tmpMinute;
                _hourLastUpdated = tmpHour;
            }
        }
    }

    public override void Init()
    {
        base.Init();

        // The thumbnail atlas cache is cleared on each Init.
        ThumbnailAtlasManager.Instance.Clear();

        // Resetting to -1 makes the next Update repaint the countdown even when the time equals
        // the last painted value.
        _minuteLastUpdated = -1;
        _hourLastUpdated = -1;

        bool isPassedTutorial = Obtero.Models.Data.MyUserData.Instance.IsPassedTutorial();
        // Exactly one board root is active, by the same rule as the stadiumBoard property.
        _stadiumBoards[0].root.SetActive(!MasterDataManager.currentSeason.IsInterleague() || !isPassedTutorial);
        _stadiumBoards[1].root.SetActive(MasterDataManager.currentSeason.IsInterleague() && isPassedTutorial);
    }

    public override void StartScene()
    {
        _mobCrowd.Play();
        if (MyUserData.Instance.IsInGachaTutorial()) {
            // Invoke looks the method up by name, so StartGachaTutorial must keep that name; it
            // runs 0.3 seconds later.
            this.Invoke("StartGachaTutorial", 0.3f);
        }

        bool isExistUnreadCollectionWishlist = MyUserData.Instance.isExistUnreadCollectionWishlist;
        _collectionNotificationRoot.SetActive(isExistUnreadCollectionWishlist);

        SetMissionPorgressInfo(MyUserData.Instance.userMissionProgresses);
        SetGachaStateInfoDisplay();
        SetCollectionStateInfoDisplay();

        _passwordPublishWarning.SetActive(false);
        // The farm offer balloon shows only for a positive league id.
        _farmOfferBalloon.SetActive(MyUserData.Instance.farmOfferLeagueId > 0);

        // base.StartScene runs after all the badges are set.
        base.StartScene();
    }
    public override void Format()
    {
        base.Format();

        // Leaving the scene with a spotlight up restores the layer and hides the spotlight.
        if (isShowSpotlight) {
            TutorialManager.Instance.RevertLayer();
            TutorialManager.Instance.spotlight.Hide();
            isShowSpotlight = false;
        }
    }

    private void NormalTalkComplete() {
        // Spotlights the button for tagName unless it is None.
        if (tagName != TutorialManager.TagName.None) {
            SpotlightButton(tagName);
        }
        return;
    }

    /// <summary>
    /// Shows the spotlight on the collection button first; once it has finished showing, a two-line
    /// talk opens, and closing that talk moves the collection button into the tutorial layer.
    /// </summary>
    private void CollectionGuideTalkComplete() {
        CharacterStoryMaker storyMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Right);
        storyMaker.AddSerif(Localization.instance.Get("tut_serif_town_collection_guide_3"), CharacterExpression.Normal);
        storyMaker.AddSerif(Localization.instance.Get("tut_serif_town_collection_guide_4"), CharacterExpression.Normal);
        isShowSpotlight = true;
        TutorialManager.Instance.spotlight.Show(_collectionButton.transform, () => {
            TalkLargeScene.Open(storyMaker.GetStoryData(), () => {
                TutorialManager.Instance.ChangeLayer(_collectionButton.gameObject);
            }, null, TalkSceneBase.CloseType.Auto, false);
        });
    }

    /// <summary>
    /// ガチャのチュートリアルを開始する
    /// </summary>
    private void StartGachaTutorial() {
        // Same pattern as the collection guide, with a one-line talk about the gacha button.
        CharacterStoryMaker storyMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);
        storyMaker.AddSerif(Localization.instance.Get("tut_serif_town_gacha_guide_1"), CharacterExpression.Normal);
        TutorialManager.Instance.spotlight.Show(_gachaButton.transform, () => {
            TalkLargeScene.Open(storyMaker.GetStoryData(), () => {
                TutorialManager.Instance.ChangeLayer(_gachaButton.gameObject);
            }, null, TalkSceneBase.CloseType.Auto, false);
        });
        isShowSpotlight = true;
    }

    /// <summary>
    /// Maps a town tutorial tag to its button, changes the tutorial layer for that tag and
    /// spotlights the button; the tag must be one of the six listed, since the spotlight is placed
    /// on the chosen button's transform.
    /// </summary>
    public void SpotlightButton(TutorialManager.TagName tag, Spotlight.OnShowComplete onComplete = null) {
        Button button = null;
        switch (tag) {
        case TutorialManager.TagName.TutorialTownGame:
            button = _gameButton;
            break;
        case TutorialManager.TagName.TutorialTownGacha:
            button = _gachaButton;
            break;
        case TutorialManager.TagName.TutorialTownExtension:
            button = _extensionButton;
            break;
        case TutorialManager.TagName.TutorialTownShop:
            button = _shopButton;
            break;
        case TutorialManager.TagName.TutorialTownCollection:
            button = _collectionButton;
            break;
        case TutorialManager.TagName.TutorialTownSchool:
            button = _schoolButton;
            break;
        }
        TutorialManager.Instance.ChangeLayer(tag);
        TutorialManager.Instance.spotlight.Show(button.transform, onComplete);
        isShowSpotlight = true;
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    private void OnTapButton() {
        // Every tap handler calls this first, so a tutorial spotlight is dropped before the scene
        // changes.
        if (isShowSpotlight) {
            TutorialManager.Instance.RevertLayer();
            TutorialManager.Instance.spotlight.Hide();
            isShowSpotlight = false;
        }
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    private void OnTapGame()
    {
        OnTapButton();
        // state is captured here and used later inside the talk's completion callback.
        GameState state = GameServiceGenerated.New().GetState();
        // In the game tutorial the tap opens a three-line talk, and only its completion starts the
        // tutorial game.
        if (MyUserData.Instance.IsInGameTutorial()) {
            StoryData story = StoryData.CreateStory(new string[] { Localization.instance.Get("tut_serif_game_town_after_1"), Localization.instance.Get("tut_serif_game_town_after_2"), Localization.instance.Get("tut_serif_game_town_after_3") }, 201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Joy);
            TalkBase.TalkCompleteDelegate onComplete = () => {
                TutorialServiceGenerated.New().GameList();

                //ゲームを選択
                GameData gameData = state.games[0];
                // The first listed game becomes the tutorial game: it is set in play at inning 3
                // with the player's team, then selected and marked as a tutorial game. state.games
                // must hold at least one game.
                gameData.status = GameData.GameStatus.PlayInning;
                gameData.currentInning = 3;
                gameData.resultStatus = 1;
                gameData.team = MyUserData.Instance.team;
                state.SelectGame(gameData);
                state.selectedGame.isTutorialGame = true;

                TutorialServiceGenerated.New().GameTeams();
                TutorialServiceGenerated.New().GameInnings();

                //チュートリアル用に選手のスタミナを変更
                TutorialServiceGenerated.New().SetTutorialGameMembersStamina(
                    state.selectedGame.identityGameInningType, 200, 120, 130, 7);

                // The selected game is fixed to play inning 3 only and to open on the
                // decide-member view of GameMainScene.
                state.selectedGame.data.status = GameData.GameStatus.PlayInning;
                state.selectedGame.playStartInning = 3;
                state.selectedGame.playEndInning = 3;
                state.mainSceneView = GameMainScene.SceneView.DecideMember;
                StartTransition(typeof(GameMainScene));
                // Resources are cleaned after the transition has been started.
                SceneManager.Instance.CleanResources();
            };
            Button.ButtonParamsForLabelText params1 = new Button.ButtonParamsForLabelText(
                Localization.instance.Get("tut_button_first_game_town_after"), null, null, SeId.Button);
            TalkLargeScene.Open(story, onComplete, null, TalkSceneBase.CloseType.Auto, true, params1);
        } else {
            // Outside the tutorial, the common scene moves to the game scene; if that scene is not
            // found, the tap does nothing more.
            CommonScene scene = SceneManager.Instance.GetScene<CommonScene>();
            if (scene != null) {
                scene.GoGameScene();
            }
        }
    }

    private void OnTapPractice()
    {
        OnTapButton();
        // Outside the tournament period, the tap only clears the spotlight.
        if (MasterDataManager.currentSeason.isKoshienOpen) {
            GameState gameState = GameServiceGenerated.New().GetState();
            KoshienData koshienData = gameState.koshienData;
            // The current season and league ids are stored on the state's koshienData before
            // KoshienBlockScene opens.
            koshienData.seasonId = MasterDataManager.currentSeason.id;
            koshienData.leagueId = MyUserData.Instance.league.id;
            SceneManager.Instance.ChangeScene<KoshienBlockScene>();
        }
    }

    private void OnTapGacha()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<GachaTopScene>();
    }

    private void OnTapExtension() {
        OnTapButton();
        TrainingTopScene.Param param = new TrainingTopScene.Param(true);
        SceneManager.Instance.ChangeScene<TrainingTopScene>(param);
    }

    private void OnTapShop()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<ShopTopScene>();
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    private void OnTapCafe()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<MissionTopScene>();
    }

    private void OnTapCollection()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<CollectionTopScene>();
    }

    private void OnTapSchool()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<SchoolScene>();
    }

    private void OnTapSetting()
    {
        OnTapButton();
        SceneManager.Instance.ChangeScene<MenuSubListScene>();
    }

    private void OnWikiLinkButtonClick()
    {
        OnTapButton();
        // A confirmation dialog comes before leaving the app; only the Yes button calls OpenLink,
        // and the No button just plays the cancel sound.
        DialogWindow.Open(Localization.instance.Get("confirm"),
            Localization.instance.Get("transition_to_out_of_app_confirm_message"),
            // No Button
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            // Yes Button
            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => OpenLink(string.Empty), SeId.None));
    }
}
