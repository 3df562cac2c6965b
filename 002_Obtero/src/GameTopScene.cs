/*
 * Builds and runs the game top screen, which shows today's game, the league or interleague
 * ranking, the player's stamina and the character's speech. InitAsync waits for the speech bar
 * scene and asks GameService for the game list. When the list arrives, InitUI reads the game state
 * and the current season and decides which roots are visible. It also stores the footer sprite and
 * callback that GetFooterParam reads later. CoLoadAssetBundle then loads any Koshien title or
 * opening logo and only then finishes the base init. StartScene plays the Koshien opening if
 * InitUI enabled it, then shows the speech and sets the section button's colour.
 */
using DG.Tweening;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ApplicationLogic = Obtero.Logic.ApplicationLogic;

public class GameTopScene : TransitionSceneRoot
{
    [SerializeField]
    private GameTopLeagueRankingButton _leagueRankingButton;
    [SerializeField]
    private TodayGameListItem _gameListItem;
    [SerializeField]
    private TodayWeather _todayWeather;
    [SerializeField]
    private Button _healButton;
    [SerializeField]
    private UILabel _healCount;
    [SerializeField]
    private UILabel _playerName;
    [SerializeField]
    private UISprite _position;
    [SerializeField]
    private UISprite _playerWeatherIcon;
    [SerializeField]
    private StaminaSlider _staminaSlider;
    [SerializeField]
    private GameObject _gameMemberStatusGroup;
    [SerializeField]
    private UISprite _gameMemberStatusRibbon;
    [SerializeField]
    private UISprite _gameMemberStatus;
    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;
    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;
    [SerializeField]
    private UIAtlas _buttonAtlas;
    [SerializeField]
    private AvatarDisplay _avatarDisplay;
    [SerializeField]
    private YellAnimation _yellAnimation;
    [SerializeField]
    private GameObject _gameRoot;
    [SerializeField]
    private GameObject _nogameRoot;
    [SerializeField]
    private GameObject _offseasonRoot;
    [SerializeField]
    private GameObject _membershortageRoot;
    [SerializeField]
    private GameObject _beforeMatchingRoot;
    [SerializeField]
    private UILabel _offseasonLabel;
    [SerializeField]
    private UILabel _beforeMatchingLabel;
    [SerializeField]
    private GameObject _normalRoot;
    [SerializeField]
    private GameObject _koshienRoot;
    [SerializeField]
    private Transform _koshienTitleRoot;
    [SerializeField]
    private UILabel _koshienSectionLabel;
    [SerializeField]
    private GameObject _koshienSectionRoot;
    [SerializeField]
    private GameObject _koshienFinalTournamentRoot;
    [SerializeField]
    private UIPanel _koshienOpeningPanel;
    [SerializeField]
    private AnimationPrefab _koshienOpeningAnimation;
    [SerializeField]
    private GameObject _practiceRoot;
    [SerializeField]
    private ItemIcon _practiceRewardIcon;
    [SerializeField]
    private UILabel _practiceRewardLabel;
    [SerializeField]
    private UISprite _backgroundGreenArea;
    [SerializeField]
    private GameObject _gameListItemsRoot;
    [SerializeField]
    private GameObject _interleagueTeamRankingRoot;
    [SerializeField]
    private GameTopTicketButton _interleagueTicketButton;
    [SerializeField]
    private GameTopInterleagueTeamRankingButton _interleagueTeamRankingButton;
    [SerializeField]
    private GameObject _interleagueInfoButton;
    [SerializeField]
    private GameObject _playerStatusRoot;
    [SerializeField]
    private GameObject _interleagueButtonRoot;
    [SerializeField]
    private GameObject _avatarDisplayRoot;
    [SerializeField]
    private UIAtlas _koshienAtlas;

    /// <summary>
    /// Height of the green background area outside interleague. The interleague value below is 20
    /// smaller, matching the 20-unit upward shift of the item list in that season.
    /// </summary>
    private static readonly int _normalLeagueGreenAreaHeight = 330;
    private static readonly int _interleagueGreenAreaHeight = 310;

    /// <summary>
    /// Local position of the game list items outside interleague; InitUI picks between this and the
    /// interleague position on every call.
    /// </summary>
    private static readonly UnityEngine.Vector3 _normalLeagueItemsPosition = UnityEngine.Vector3.zero;
    private static readonly UnityEngine.Vector3 _interleagueItemsPosition = new UnityEngine.Vector3(0, 20, 0);
    /// <summary>
    /// Fetched from SceneManager in InitUI and used by StartGameScene to show the speech, so InitUI
    /// must run before StartScene.
    /// </summary>
    private CharacterSerifScene _characterSerif;
    /// <summary>
    /// Passed to SpriteNameUtil to choose the size variant of the position icon sprite.
    /// </summary>
    private readonly int _iconSize = 37;

    /// <summary>
    /// Set by InitUI and read by GetFooterParam. It is "today's games" when a game is in session
    /// after matching, otherwise "past games"; the interleague field below holds the matching
    /// interleague sprite.
    /// </summary>
    private string _footerButtonSpriteName;
    private string _footerButtonSpriteNameInterLeague;
    /// <summary>
    /// Opens GameListScene or GameHistoryScene, chosen together with the two sprite names in
    /// InitUI. It is null until InitUI has run.
    /// </summary>
    private System.Action _footerButtonClickCallBack;

    public override BgmId bgmId
    {
        get {
            return BgmId.Common;
        }
    }

    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // The scene file wired the interleague and Koshien final tournament buttons.
        foreach (string handler in new string[] { "OnInterleagueButtonClick", "OnFinalTournamentButtonClick" })
        {
            UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = handler; m.target = gameObject; m.functionName = handler;
        }
        // as the scene file wired: the league and interleague rankings, the heal button and the player's status
        WireTaps(new GameObject[] { _leagueRankingButton.gameObject, _interleagueTeamRankingButton.gameObject, _healButton.gameObject, _playerStatusRoot },
            new string[] { "OnRankingButtonClick", "OnRankingButtonClick", "OnRecoveryButtonClick", "OnPlayerStatusClick" });
        // The scene file gave the Koshien opening its animation prefab.
        _koshienOpeningAnimation.SetAnimationPrefab(Resources.Load<KoshienOpeningAnimation>("KoshienOpeningAnimation"));
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// The Title header has text only for a regular league game. It is empty in an interleague
    /// season or for Koshien and interleague-type games, and the localized "none" title is used
    /// when no game is in session.
    /// </summary>
    public override string GetHeader()
    {
        GameState gameState = GameService.New().GetState();
        GameData gameData = gameState.GetInSessionGameCheckTime();

        if (MasterDataManager.currentSeason.IsInterleague())
        {
            return string.Empty;
        }

        if (gameData == null)
        {
            return Localization.instance.Get("game_title_none");
        }

        if (gameData.koshienGame != null)
        {
            return string.Empty;
        }

        if (gameData.isInterleagueType)
        {
            return string.Empty;
        }

        return gameData.GetTitle();
    }

    /// <summary>
    /// Chooses footer buttons by feature flag and by today's game, checking a Koshien game first,
    /// then a practice game, then an interleague season, then the default. With
    /// Enable_Revive_Weather every layout ends with a weather report button. Without it, a Koshien
    /// game gets tournament info plus section, and other games get the game list or history plus
    /// practice help or the schedule.
    /// </summary>
    protected override SceneRoot.FooterParam GetFooterParam()
    {
        GameState gameState = GameService.New().GetState();
        GameData gameData = gameState.GetInSessionGameCheckTime();

        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            // With the revive-weather layout, the Koshien section button is button 0, which
            // UpdateButton relies on.
            if (gameData != null && gameData.koshienGame != null)
            {
                return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                    new Button.ButtonParams("btn_brown_roundlabel_block", new System.Action(OnSectionButtonClick), SeId.Button,
                        false, _koshienAtlas), new Button.ButtonParams(null, new System.Action(OnWeatherReportButtonClick), SeId.Button,
                        false, null, "btn_news_01", _buttonAtlas));
            }

            // A practice game here shows the game list or history button, a practice help button
            // and the weather button, and the interleague branch below is not reached.
            if (gameData != null && gameData.isPractice)
            {
                return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                    new Button.ButtonParams(null, _footerButtonClickCallBack, SeId.Button, false, null, "btn_game_today_02", _buttonAtlas),
                    new Button.ButtonParams(null, new System.Action(OnPracticeButtonClick), SeId.Button, false, null, "btn_help_small", _buttonAtlas),
                    new Button.ButtonParams(null, new System.Action(OnWeatherReportButtonClick), SeId.Button, false, null, "btn_news_02", _buttonAtlas));
            }

            if (MasterDataManager.currentSeason.IsInterleague())
            {
                return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                    new Button.ButtonParams(null, _footerButtonClickCallBack, SeId.Button, false, null, _footerButtonSpriteNameInterLeague, _buttonAtlas),
                    new Button.ButtonParams(null, new System.Action(OnTapInterleagueInfo), SeId.Button, false, null, "btn_details", _buttonAtlas),
                    new Button.ButtonParams(null, new System.Action(OnWeatherReportButtonClick), SeId.Button, false, null, "btn_news_02", _buttonAtlas));
            }

            return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                new Button.ButtonParams(_footerButtonSpriteName, _footerButtonClickCallBack, SeId.Button, false, _buttonAtlas),
                new Button.ButtonParams(null, new System.Action(OnWeatherReportButtonClick), SeId.Button, false, null, "btn_news_01", _buttonAtlas));
        }

        // Without the revive-weather layout, the section button is second (index 1), matching
        // UpdateButton.
        if (gameData != null && gameData.koshienGame != null)
        {
            return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                new Button.ButtonParams("btn_sub_txt_tournament_info", new System.Action(OnGameScheduleClick), SeId.Button, false, _koshienAtlas),
                new Button.ButtonParams("btn_brown_roundlabel_block", new System.Action(OnSectionButtonClick), SeId.Button, false, _koshienAtlas));
        }

        if (gameData != null && gameData.isPractice)
        {
            return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
                new Button.ButtonParams(_footerButtonSpriteName, _footerButtonClickCallBack, SeId.Button, false, _buttonAtlas),
                new Button.ButtonParams("btn_sub_brown_txt_about_game_practice", new System.Action(OnPracticeButtonClick), SeId.Button, false, _buttonAtlas));
        }

        return new SceneRoot.FooterParam(CommonScene.FooterType.GameFooter, false, true,
            new Button.ButtonParams(_footerButtonSpriteName, _footerButtonClickCallBack, SeId.Button, false, _buttonAtlas),
            new Button.ButtonParams("btn_txt_compe-schedule", new System.Action(OnGameScheduleClick), SeId.Button, false, _buttonAtlas));
    }

    public override bool triggerGC
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Finishes through base.InitAsync, on success after the asset loads or at once on failure, so
    /// the scene completes init even when the list request fails.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        // InitUI speaks through the speech bar, a parent scene loaded with this one as the scene file named it: wait until it is there.
        if (SceneManager.Instance.GetScene<CharacterSerifScene>() == null)
        {
            StartCoroutine(CoWaitCharacterSerif(() => InitAsync(onComplete)));
            return;
        }
        // The avatar is set up before the network call, so it does not depend on the list
        // response.
        _avatarDisplay.LAvatarSetUp(MyUserData.Instance.mainPlayer, PlayerAvatarAnimation.AnimationName.Stand);

        GameService.New().List(() =>
        {
            // The callback can arrive after the scene has been destroyed; touching UI then would
            // hit destroyed objects, so the method returns without completing base init.
            if (isDestroiedObject)
            {
                return;
            }

            InitUI();

            // The two flags are the active states InitUI has just set, so InitUI must run first:
            // the Koshien title and the opening logo are loaded only if InitUI decided to show
            // them.
            StartCoroutine(CoLoadAssetBundle(MasterDataManager.currentSeason, _koshienTitleRoot.gameObject.activeSelf, _koshienOpeningPanel.gameObject.activeSelf,
                () =>
                {
                    base.InitAsync(onComplete);
                }));
        },
        (meta) =>
        {
            // base.InitAsync is called before the error is reported, so the scene still completes
            // its init even when the list request fails.
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(meta);
        });
    }

    /// <summary>
    /// Polls once per frame until the speech bar scene is registered, then runs the callback. It
    /// has no timeout, so it waits for as long as the scene is missing.
    /// </summary>
    private IEnumerator CoWaitCharacterSerif(System.Action onLoaded)
    {
        while (SceneManager.Instance.GetScene<CharacterSerifScene>() == null)
        {
            yield return null;
        }
        onLoaded();
    }

    /// <summary>
    /// Reads the in-session game (null when there is none) and the current season, then sets every
    /// root's visibility. It also fills the labels, the ranking buttons and the player panel, and
    /// stores the footer choice. It can run again; each call overwrites the state it sets.
    /// </summary>
    public void InitUI()
    {
        _todayWeather.UpdateTodayWeather();

        // In interleague the list moves up by 20 and the green area drops from 330 to 310 in
        // height.
        _gameListItemsRoot.transform.localPosition = MasterDataManager.currentSeason.IsInterleague() ? _interleagueItemsPosition : _normalLeagueItemsPosition;
        _backgroundGreenArea.height = MasterDataManager.currentSeason.IsInterleague() ? _interleagueGreenAreaHeight : _normalLeagueGreenAreaHeight;

        GameState gameState = GameService.New().GetState();
        GameData gameData = gameState.GetInSessionGameCheckTime();
        SeasonLargeData season = MasterDataManager.currentSeason;

        CutieData cutie = MyUserData.Instance.GetCurrentCutieData();
        _characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();

        // With no current cutie the speech bar is not set up, although _characterSerif is still
        // assigned above.
        if (cutie != null)
        {
            _characterSerifParam.characterId = cutie.id;
            // The game state fills the background asset bundle, atlas, sprite and option object
            // names straight into the serialized param for this season and game.
            gameState.SetGameTopBackgroundAssetBundle(season, gameData,
                out _characterSerifParam.backgroundAssetBundleName,
                out _characterSerifParam.backgroundAtlasName,
                out _characterSerifParam.backgroundSpriteName,
                out _characterSerifParam.backgroundOptionAssetBundleName,
                out _characterSerifParam.backgroundOptionObjectName);
            _characterSerifParam.backgroundPanelDepth = -1;

            _characterSerif.Setup(_characterSerifParam, cutie.name, _barWithTitleParam);
        }

        PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;

        // When Koshien is open, the game type picks between the Koshien, practice and normal
        // roots, and the interleague ranking is always hidden. The Koshien root appears only from
        // AfterMatching on.
        if (season.isKoshienOpen)
        {
            _interleagueTeamRankingRoot.SetActive(false);

            if (gameData == null)
            {
                _practiceRoot.gameObject.SetActive(false);
                _koshienRoot.gameObject.SetActive(false);
                _normalRoot.gameObject.SetActive(true);
            }
            else if (gameData.type == GameData.GameType.Koshien)
            {
                _practiceRoot.gameObject.SetActive(false);
                _koshienRoot.gameObject.SetActive(gameState.scheduleStatus >= GameData.ScheduleStatus.AfterMatching);
                _normalRoot.gameObject.SetActive(false);

                KoshienGameLargeData koshienGameData = gameData.koshienGame;

                // Section 0 is the final tournament: it shows the final tournament root instead of
                // the section root. Any other section shows its name, looked up by index in
                // Const.koshienSectionName.
                _koshienSectionRoot.SetActive(koshienGameData.section != 0);
                _koshienFinalTournamentRoot.SetActive(koshienGameData.section == 0);
                _koshienSectionLabel.text = Obtero.Const.koshienSectionName[koshienGameData.section];
            }
            else if (gameData.type == GameData.GameType.Normal || gameData.type == GameData.GameType.Practice)
            {
                _practiceRoot.gameObject.SetActive(true);
                _koshienRoot.gameObject.SetActive(false);
                _normalRoot.gameObject.SetActive(false);

                // Only the first practice incentive is shown; with a null or empty list the
                // practice root is hidden again just below.
                GameProductData rewardProductData = gameData.practiceGameIncentives != null && gameData.practiceGameIncentives.Count > 0 ?
                    gameData.practiceGameIncentives[0] : null;

                if (rewardProductData != null)
                {
                    _practiceRewardIcon.SetData(rewardProductData);

                    _practiceRewardLabel.text = string.Format(Localization.instance.Get("game_top_practice_game_reward_text"), rewardProductData.GetProductName());
                }
                else
                {
                    _practiceRoot.gameObject.SetActive(false);
                }
            }
        }
        else if (season.IsInterleague())  // interleague
        {
            _practiceRoot.gameObject.SetActive(false);
            _koshienRoot.gameObject.SetActive(false);
            _normalRoot.gameObject.SetActive(false);
            _interleagueTeamRankingRoot.SetActive(true);
        }
        else
        {
            _practiceRoot.gameObject.SetActive(false);
            _koshienRoot.gameObject.SetActive(false);
            _normalRoot.gameObject.SetActive(true);
            _interleagueTeamRankingRoot.SetActive(false);
        }

        // These status roots follow the schedule status. For example, AfterMatching with a game
        // and three listed games shows only the game root; with a game and an empty list only the
        // no-game root; with no game only the member shortage root.
        _offseasonRoot.gameObject.SetActive(gameState.scheduleStatus == GameData.ScheduleStatus.Offseason);
        _beforeMatchingRoot.gameObject.SetActive(gameState.scheduleStatus == GameData.ScheduleStatus.BeforeMatching);
        _membershortageRoot.gameObject.SetActive(gameState.scheduleStatus == GameData.ScheduleStatus.AfterMatching && gameData == null);
        // gameState.games is checked for null here and in the AfterMatching case below.
        _gameRoot.gameObject.SetActive(gameState.scheduleStatus == GameData.ScheduleStatus.AfterMatching && gameData != null && gameState.games != null && gameState.games.Count > 0);
        _nogameRoot.gameObject.SetActive(gameState.scheduleStatus == GameData.ScheduleStatus.AfterMatching && gameData != null && gameState.games != null && gameState.games.Count == 0);
        Debug.Log("ScheduleStatus" + gameState.scheduleStatus);

        CutieSerifData serif = null;

        // Picks the label text and the starter/bench ribbon for the current schedule status.
        switch (gameState.scheduleStatus)
        {
            case GameData.ScheduleStatus.Offseason:
                _gameMemberStatusGroup.SetActive(false);
                if (season != null)
                {
                    serif = MyUserData.Instance.GetCutieSerifData("game_top_offseason_label", MyUserData.Instance.GetCurrentCutieData().id);
                    // The cutie's serif is a format string that gets the month and day the league
                    // starts.
                    _offseasonLabel.text = string.Format(serif.serif, season.GetRealLeagueStartAt().Month, season.GetRealLeagueStartAt().Day);
                }
                else
                {
                    _offseasonLabel.text = string.Empty;
                }
                break;

            case GameData.ScheduleStatus.BeforeMatching:
                _gameMemberStatusGroup.SetActive(false);
                serif = MyUserData.Instance.GetCutieSerifData("game_top_before_matching_label", MyUserData.Instance.GetCurrentCutieData().id);
                // Here the serif format gets only the hour of the draw time.
                _beforeMatchingLabel.text = string.Format(serif.serif, MasterDataManager.drawLotsTimeOfDate.Hour);
                break;

            case GameData.ScheduleStatus.AfterMatching:
                
                // The ribbon appears only when games exist, a game is in session and its end has
                // been shown or the game is played. In every other case of this status it is
                // hidden.
                if (gameState.games != null && gameState.games.Count > 0 && gameData != null)
                {
                    if (gameData != null)
                    {
                        bool isShownEndAnimation = false;

                        // A Koshien game checks its own id. Other games check the game
                        // GetShownGame returns, and fall back to the in-session game when that is
                        // null. A read value of -1 or more counts as shown.
                        GameState.GameDetailData showGame = gameState.GetShownGame(gameData);
                        if (gameData.koshienGame != null)
                        {
                            isShownEndAnimation = MyUserData.Instance.gameReadData.GetShowen(gameData.id) >= -1 || gameData.IsPlayed();
                        }
                        else if (showGame != null)
                        {
                            isShownEndAnimation = MyUserData.Instance.gameReadData.GetShowen(showGame.gameId) >= -1 || showGame.data.IsPlayed();
                        }
                        else
                        {
                            isShownEndAnimation = MyUserData.Instance.gameReadData.GetShowen(gameData.id) >= -1 || gameData.IsPlayed();
                        }

                        if (isShownEndAnimation)
                        {
                            string name;
                            Color color;
                            
                            // A positive batting order number means the player is in the starting
                            // lineup; no game player or an order of 0 or less shows the bench
                            // ribbon.
                            if(gameData.gamePlayer != null && gameData.gamePlayer.orderNumber > 0)
                            {
                                name = "txt_stamen";
                                color = ColorSelector.GetColorByName("img_game_member_status_ribbon_stamen");
                            }
                            else
                            {
                                name = "txt_bench";
                                color = ColorSelector.GetColorByName("img_game_member_status_ribbon_bench");
                            }

                            _gameMemberStatus.spriteName = name;
                            // MakePixelPerfect resizes the sprite to the newly set starter or
                            // bench image.
                            _gameMemberStatus.MakePixelPerfect();
                            _gameMemberStatusRibbon.color = color;

                            _gameMemberStatusGroup.SetActive(true);
                        }
                        else
                        {
                            _gameMemberStatusGroup.SetActive(false);
                        }
                    }
                    else
                    {
                        _gameMemberStatusGroup.SetActive(false);
                    }
                }
                else
                {
                    _gameMemberStatusGroup.SetActive(false);
                }
                break;
        }

        // In interleague the player panel and avatar are replaced by the ticket, team ranking and
        // info buttons; elsewhere the league ranking and the player's stamina are shown.
        if (season.IsInterleague())
        {
            _playerStatusRoot.SetActive(false);
            _avatarDisplayRoot.SetActive(false);
            _interleagueButtonRoot.SetActive(true);

            GameData showcaseGame = gameState.GetInSessionShowcaseGameCheckTime();

            // Before matching, the ticket button gets no showcase game even if one is in session.
            if (gameState.scheduleStatus == GameData.ScheduleStatus.BeforeMatching)
            {
                showcaseGame = null;
            }

            _interleagueTicketButton.SetUp(showcaseGame);

            BlockMinimumData blockData = MasterDataManager.GetBlockData(gameState.block.id);
            _interleagueTeamRankingButton.SetUp(blockData, gameState.interleagueTeamRanking);

            // The info button is shown only when Enable_Revive_Weather is off, since that footer
            // has its own details button.
            _interleagueInfoButton.SetActive(!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather));
        }
        else
        {
            _playerStatusRoot.SetActive(true);
            _avatarDisplayRoot.SetActive(true);
            _interleagueButtonRoot.SetActive(false);

            BlockMinimumData blockData = MasterDataManager.GetBlockData(gameState.block.id);
            _leagueRankingButton.SetUp(blockData, gameState.seasonTeamRanking);

            // The slider shows current against max stamina, and the same stamina icon number
            // drives both the avatar animation and the yell effect.
            _staminaSlider.SetStamina(mainPlayer.stamina, mainPlayer.maxStamina, 0);
            int yellNumber = mainPlayer.GetStaminaIconNumber();
            _avatarDisplay.playerLargeAvatar.PlayStaminaAnimation(yellNumber);
            _yellAnimation.SetStaminaEffect(yellNumber);
            _playerName.text = mainPlayer.name;

            _position.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(_iconSize, mainPlayer.fieldingPositionType);
            PlayerLargeData player = MyUserData.Instance.mainPlayer;
            Weather.SetWeatherIcon(_playerWeatherIcon, player.playerWeatherAttribute, Weather.IconSize.Little);

            // Healing needs stamina below max and recovery uses left: stamina 40 of 50 with 2 uses
            // enables it; 50 of 50, or 0 uses left, disables it.
            _healButton.IsEnabled = mainPlayer.stamina < mainPlayer.maxStamina && MyUserData.Instance.remainStaminaRecoveryCount > 0;
            _healCount.text = MyUserData.Instance.remainStaminaRecoveryCount.ToString();
        }

        // A game in session after matching makes the footer open today's game list and fills the
        // game list item. Otherwise the footer opens past games and the item's active state is not
        // changed here.
        if (gameData != null && GameState.IsAfterMatching())
        {
            _footerButtonSpriteName = "btn_sub_txt_todaygame";
            _footerButtonSpriteNameInterLeague = "btn_game_today_02";
            _footerButtonClickCallBack = OnGameListButtonClick;
            _gameListItem.gameObject.SetActive(true);
            // The same game is passed as both the data and the last argument of the item param;
            // button taps come back through OnClickDataListButton.
            _gameListItem.SetUp(new TodayGameListItem.GameListItemParam(gameData, OnClickDataListButton, gameData));
        }
        else
        {
            _footerButtonSpriteName = "btn_sub_txt_pastgame";
            _footerButtonSpriteNameInterLeague = "btn_game_past";
            _footerButtonClickCallBack = OnGameHistoryButtonClick;
        }

        // Called after the footer sprite and callback fields are set.
        ChangeHeader(false, string.Empty);

        // The opening plays once per season, only when Koshien is open, and only when there is no
        // game or the game is a Koshien game. StartScene records the season after playing it.
        bool willShowOpening = MasterDataManager.currentSeason.isKoshienOpen &&
            GameState.LastShownKoshienOpening() != MasterDataManager.currentSeason.id &&
            (gameData == null || gameData.koshienGame != null);

        _koshienOpeningPanel.gameObject.SetActive(willShowOpening);
        // The tournament title follows the Koshien root, which InitUI has just set.
        _koshienTitleRoot.gameObject.SetActive(_koshienRoot.activeSelf);
    }

    /// <summary>
    /// Counts pending loads, one for the title when useTitle and one for the opening logo when
    /// useOpening. Each completion callback lowers the count, and the coroutine waits at the end of
    /// each frame until it is 0 before calling onComplete. With both flags false it finishes at
    /// once.
    /// </summary>
    private IEnumerator CoLoadAssetBundle(SeasonLargeData season, bool useTitle, bool useOpening, System.Action onComplete)
    {
        int loadCount = 0;

        if (useTitle)
        {
            loadCount++;

            // The bundle name is built from the season's Koshien design number, and the object
            // loaded from it is "KoshienTournamentTitle".
            BeginLoad<GameObject>(string.Format("season_design_koshien_{0}", season.GetKoshienDesignNumber()), "KoshienTournamentTitle").ContinueWith(operation =>
            {
                // The count is lowered before the destroyed or null check, so a failed or late
                // load still lets the wait loop finish.
                loadCount--;

                if (isDestroiedObject || operation.Result == null)
                {
                    return;
                }

                GameObject holderObject = ObjectUtil.CloneGameObject(operation.Result, _koshienTitleRoot);
                GameObject loadedObject = holderObject.gameObject;

                // With the season-title feature on, the title's number image shows the season
                // number with an empty format. Otherwise value replacement handlers are set on the
                // clone's children.
                if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Tournament_Title_Using_Season))
                {
                    NumberImage seasonNumber = loadedObject.GetComponentInChildren<NumberImage>();
                    if (seasonNumber != null)
                    {
                        seasonNumber.format = string.Empty;
                        seasonNumber.SetNumber(season.GetSeasonNumber());
                    }
                }
                else
                {
                    UIValueReplaceProcess.FindAndSetReplaceFunctionInChildren(loadedObject);
                }
                ComponentSetupper.FindAndAddComponentInChildren(loadedObject);
            });
        }

        if (useOpening)
        {
            loadCount++;

            // Cast to KoshienOpeningAnimation because Awake gave the animation that prefab;
            // LoadLogo reports completion through its callback.
            KoshienOpeningAnimation koshienOpening = (KoshienOpeningAnimation)_koshienOpeningAnimation.animation;
            koshienOpening.LoadLogo(season.GetKoshienDesignNumber(), () =>
            {
                loadCount--;
            });
        }

        while (0 < loadCount)
        {
            yield return new WaitForEndOfFrame();
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Handles taps from the game list item and passes GameTopScene as the start scene, so the game
    /// scene knows it came from here.
    /// </summary>
    private void OnClickDataListButton(TodayGameListItem.GameListItemButtonCode code, GameData data)
    {
        switch (code)
        {
            // ShowMember opens the game scene only to decide the lineup; ShowGame and ShowResult
            // open it normally, and none of them is a replay.
            case TodayGameListItem.GameListItemButtonCode.ShowMember:
                PlayGameSceneFromGameTop(data, null, typeof(GameTopScene), true, false);
                break;
            case TodayGameListItem.GameListItemButtonCode.ShowGame:
            case TodayGameListItem.GameListItemButtonCode.ShowResult:
                PlayGameSceneFromGameTop(data, null, typeof(GameTopScene), false, false);
                break;
            case TodayGameListItem.GameListItemButtonCode.ShowResultDetail:
                // SelectGame makes this game current in the state before the detail request, and
                // the callback reads the chosen detail's result scene.
                GameState state = GameService.New().GetState();
                GameState.GameDetailData detail = state.SelectGame(data);
                GameService.New().Detail(data.id, 0, () =>
                {
                    Type resultScene = detail.GetResultScene();

                    // A Koshien game of the current season needs the tournament data before its
                    // result scene opens. The season, league and response are stored in
                    // koshienData first, and the scene changes only on success.
                    if (detail.data.koshienGame != null && detail.data.koshienGame.seasonId == MasterDataManager.currentSeason.id)
                    {
                        KoshienService.New().KoshienTournament(detail.data.seasonId, detail.data.leagueId, 
                            (KoshienTournamentResponse content) =>
                            {
                                state.koshienData.seasonId = detail.data.seasonId;
                                state.koshienData.leagueId = detail.data.leagueId;
                                state.koshienData.SetContent(content);
                                ChangeSceneFromGameTop(resultScene);
                            },
                            (meta) =>
                            {
                                SystemMessageManager.Instance.HandleError(meta);
                            });
                    }
                    else
                    {
                        // Past-season Koshien results open without a tournament request, but
                        // KoshienResultScene still needs the season and league stored in
                        // koshienData.
                        if (resultScene == typeof(KoshienResultScene))
                        {
                            state.koshienData.seasonId = detail.data.seasonId;
                            state.koshienData.leagueId = detail.data.leagueId;
                        }

                        ChangeSceneFromGameTop(resultScene);
                    }
                }, (meta) =>
                {
                    SystemMessageManager.Instance.HandleError(meta);
                });
                break;
            case TodayGameListItem.GameListItemButtonCode.ShowTeam:
                // Hides the yell effect here as well, since this path does not go through
                // ChangeSceneFromGameTop.
                _yellAnimation.gameObject.SetActive(false);
                ProfileService.New().GetState().ChangeSceneToTeamTop(data.otherTeam.id);
                break;
            default:
                break;
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        // InitUI left the panel active only when the opening should play. Until it finishes, the
        // window shield is kept up and the speech and buttons wait.
        if (_koshienOpeningPanel.gameObject.activeSelf)
        {
            ShieldManager.Instance.DisplayWindowShield();

            _koshienOpeningAnimation.animation.Play(() =>
            {
                _koshienOpeningPanel.gameObject.SetActive(false);

                // Records the current season so InitUI does not show the opening again for it.
                GameState.ShownKoshienOpening(MasterDataManager.currentSeason.id);

                ShieldManager.Instance.HideWindowShield();

                StartGameScene();
            });
        }
        else
        {
            StartGameScene();
        }
    }

    /// <summary>
    /// Reads the in-session game again, then sets the Koshien section button colour and makes the
    /// speech bar appear with the serif chosen for the schedule status and game.
    /// </summary>
    private void StartGameScene()
    {
        GameState gameState = GameService.New().GetState();
        GameData gamedata = gameState.GetInSessionGameCheckTime();

        UpdateButton(gamedata);

        _characterSerif.Appear(GameData.GetGameTopCutieSerif(gameState.scheduleStatus, gamedata));
    }

    private void UpdateButton(GameData data)
    {
        // Only a Koshien game changes the footer, and only when CommonScene is loaded.
        if (data != null && data.koshienGame != null)
        {
            CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
            if (commonScene != null)
            {
                // Index 0 is the section button in the revive-weather footer and index 1 in the
                // other one, matching GetFooterParam.
                int targetButtonIndex = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather) ? 0 : 1;
                // The button is coloured enabled when CanShowKoshienBlock is false, the same case
                // in which ChangeKoshienBlockScene opens the block scene.
                commonScene.UpdateButtonColorEnabled(targetButtonIndex, !CanShowKoshienBlock(data));
            }
        }
    }

    private void OnGameListButtonClick()
    {
        ChangeSceneFromGameTop(typeof(GameListScene));
    }

    private void OnGameHistoryButtonClick()
    {
        ChangeSceneFromGameTop(typeof(GameHistoryScene));
    }

    /// <summary>
    /// In interleague the ranking scene opens on the interleague team ranking; otherwise it opens
    /// with no parameter.
    /// </summary>
    private void OnRankingButtonClick()
    {
        if (MasterDataManager.currentSeason.IsInterleague())
        {
            ChangeSceneFromGameTop(typeof(TeamRankingScene), TeamRankingScene.RankingType.InterleagueTeam);
        }
        else
        {
            ChangeSceneFromGameTop(typeof(TeamRankingScene));
        }
    }

    private void OnRecoveryButtonClick()
    {
        ChangeSceneFromGameTop(typeof(InfirmaryScene));
    }

    private void OnPlayerStatusClick()
    {
        PlayerLargeData main = MyUserData.Instance.mainPlayer;
        SceneManager.Instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, main.id));
    }

    /// <summary>
    /// Opens the new schedule scene when the revive-weather feature is on, and the legacy schedule
    /// scene otherwise.
    /// </summary>
    private void OnGameScheduleClick()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            ChangeSceneFromGameTop(typeof(GameScheduleScene));
        }
        else
        {
            ChangeSceneFromGameTop(typeof(LegacyGameScheduleScene));
        }
    }

    private void OnWeatherReportButtonClick()
    {
        ChangeSceneFromGameTop(typeof(WeeklyWeatherReportScene));
    }

    private void OnSectionButtonClick()
    {
        GameState gameState = GameService.New().GetState();
        KoshienData koshienData = gameState.koshienData;
        GameData gameData = gameState.GetInSessionGameCheckTime();
        // Falls back to section 0, the final tournament, when there is no game today or it is
        // not a tournament game.
        koshienData.section = (gameData != null && gameData.koshienGame != null) ? gameData.koshienGame.section : 0;

        ChangeKoshienBlockScene();
    }

    /// <summary>
    /// Always opens the final tournament, section 0, whatever today's game is.
    /// </summary>
    private void OnFinalTournamentButtonClick()
    {
        GameState gameState = GameService.New().GetState();
        KoshienData koshienData = gameState.koshienData;
        koshienData.section = 0;

        ChangeKoshienBlockScene();
    }

    /// <summary>
    /// True while the game has started (WaitingInning or later) and its completed result has not been
    /// shown; in that state the block scene is refused so the result is not given away.
    /// </summary>
    private bool CanShowKoshienBlock(GameData gameData)
    {
        return gameData != null && (gameData.gameStatus >= GameData.GameStatus.WaitingInning) &&
            !MyUserData.Instance.gameReadData.IsShownCompleteGame(gameData);
    }

    /// <summary>
    /// Shows a dialog instead of the block scene while CanShowKoshienBlock is true. Otherwise it
    /// stores the season and league to show, and then changes scene.
    /// </summary>
    private void ChangeKoshienBlockScene()
    {
        GameState gameState = GameService.New().GetState();
        GameData gameData = gameState.GetInSessionGameCheckTime();
        KoshienData koshienData = gameState.koshienData;

        if (CanShowKoshienBlock(gameData))
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("game_top_error_title_dont_shown_game"),
                            Localization.instance.Get("game_top_error_text_dont_shown_game"),
                            SystemMessageManager.DialogButtonType.Ok);
        }
        else
        {

            // gameData can be null here because CanShowKoshienBlock returns false for null; the
            // current season and the user's league are then shown.
            koshienData.seasonId = (gameData != null) ? gameData.seasonId : MasterDataManager.currentSeason.id;
            // MyUserData's league is read only when there is no game.
            koshienData.leagueId = (gameData != null) ? gameData.leagueId : MyUserData.Instance.league.id;

            ChangeSceneFromGameTop(typeof(KoshienBlockScene));
        }
    }

    private void OnPracticeButtonClick()
    {
        SceneManager.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutPracticeGame);
    }

    /// <summary>
    /// Going back when the last main scene was the interleague top avoids stacking a second copy of
    /// that scene.
    /// </summary>
    private void OnInterleagueButtonClick()
    {
        if (SceneManager.Instance.previousMainScene == typeof(InterleagueGameTopScene))
        {
            SceneManager.Instance.BackScene();
        }
        else
        {
            ChangeSceneFromGameTop(typeof(InterleagueGameTopScene));
        }
    }

    /// <summary>
    /// Opens the current interleague event page, or shows an out-of-date dialog when
    /// MasterDataManager returns no current event.
    /// </summary>
    private void OnTapInterleagueInfo()
    {
        EventLargeData eventLargeData = MasterDataManager.GetCurrentInterleagueEvent();

        if (eventLargeData != null)
        {
            SceneManager.Instance.ChangeScene<EventAssetBundleViewScene>(eventLargeData.id);
        }
        else
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("interleague_event_page_out_of_date_title"),
                Localization.instance.Get("interleague_event_page_out_of_date_message"),
                SystemMessageManager.DialogButtonType.Ok
            );
        }
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// Falls back to the town scene when BackScene returns false.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        if(!SceneManager.Instance.BackScene())
        {
            ChangeSceneFromGameTop(typeof(TownScene));
        }
    }

    /// <summary>
    /// Does nothing when CommonScene is not loaded; otherwise it hides the yell effect and lets
    /// CommonScene start the game scene with these options.
    /// </summary>
    public void PlayGameSceneFromGameTop(GameData item, int? playEndInning = null, Type playStartScene = null, bool isDecideMemberOnly = false, bool isReplay = false)
    {
        CommonScene commonScene = SceneManager.Instance.GetScene<CommonScene>();
        if (commonScene != null)
        {
            _yellAnimation.gameObject.SetActive(false);
            commonScene.PlayGameScene(item, playEndInning, playStartScene, isDecideMemberOnly, isReplay);
        }
    }

    /// <summary>
    /// Every scene change from here hides the yell animation first, then passes the optional
    /// parameter to the new scene.
    /// </summary>
    private void ChangeSceneFromGameTop(Type t, object param = null)
    {
        _yellAnimation.gameObject.SetActive(false);
        SceneManager.Instance.ChangeScene(t, param);
    }
}
