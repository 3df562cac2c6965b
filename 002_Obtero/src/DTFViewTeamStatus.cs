/*
 * Drives a footer panel that shows one team's status during a game: an avatar line-up, a list of
 * members, and a detail view for one selected player. SetAvatarSetting and SetTeamInningType
 * supply the avatar map and the team side. SlideIn then places the avatars through
 * SetAvatarPosition and fills the list in CoUpdateList before the base slide-in runs. Picking a
 * list row calls OnSelect, which tweens every avatar into detail layout; the selected avatar's
 * tween completion calls ShowDetail(true). ShowDetail(false) tweens them back. _avatarDictionary,
 * keyed by playerId, must hold every member of both teams, and a clear shield blocks input while
 * the tweens run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Holoville.HOTween;
using UnityEngine;
using Beltelio;
using GameDetailData = Obtero.Models.State.GameState.GameDetailData;

public class DTFViewTeamStatus : DTFooterViewBase
{
    /// <summary>
    /// Seconds used for the bench avatar's entrance, the tab content slide and the score plate
    /// slide alike.
    /// </summary>
    const float _benchAvatarShowDuration = 0.3f;

    /// <summary>
    /// The following fields are assigned in the Unity inspector, and Awake and the other methods
    /// treat them as already set.
    /// </summary>
    [SerializeField]
    private UISprite _nextBatterSprite;

    [SerializeField]
    private GameObject _listRoot;
    [SerializeField]
    private ListContainer _listContainer;
    [SerializeField]
    private ListContainer _yellCountListContainer;
    [SerializeField]
    private GameObject _listLabelRoot;
    [SerializeField]
    private GameObject _yellCountListLabelRoot;

    [SerializeField]
    private GameObject _detailRoot;
    [SerializeField]
    private GameObject _detailParameters;
    [SerializeField]
    private UISprite _position;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private StaminaSlider _staminaSlider;
    [SerializeField]
    private PersonalEquipedParameters _parameters;
    [SerializeField]
    private TabController _tabController;
    [SerializeField]
    private GameObject _scoreView;
    [SerializeField]
    private GameObject _skillView;
    [SerializeField]
    private EquippedItemView _equipView;
    [SerializeField]
    private GameObject _battingScoreRoot;
    [SerializeField]
    private GameObject _pitchingScoreRoot;
    [SerializeField]
    private NumberImage[] _battingScores;
    [SerializeField]
    private NumberImage[] _pitchingScores;
    [SerializeField]
    private Transform _plateRoot;
    [SerializeField]
    private GameDTTeamStatusBattingScorePlate _platePrefab;
    [SerializeField]
    private GameDTTeamStatusBattingScorePlate _currentPlate;
    [SerializeField]
    private Button _prevPlateButton;
    [SerializeField]
    private Button _nextPlateButton;
    /// <summary>
    /// Index into _scores of the first entry on the current score plate. It always steps by
    /// plateItemsCount and is reset to 0 by ShowBatterScore.
    /// </summary>
    private int _plateTopIndex;
    /// <summary>
    /// Horizontal distance that tab contents and score plates travel when they slide. An incoming
    /// item starts this far off centre and an outgoing item ends this far off centre.
    /// </summary>
    [SerializeField]
    [Range(0f, 1000f)]
    float _contentsMovingDistance = 1000f;

    [SerializeField]
    EquippedItemView _equippedItemView;
    [SerializeField]
    PlayerSkillView _playerSkillView;

    [SerializeField]
    Animation _sleepEffect;
    [SerializeField]
    GameObject _sleepComment;
    [SerializeField]
    UILabel _sleepLabel;

    /// <summary>
    /// コンディション表示用変数定義
    /// </summary>
    [SerializeField]
    private UISprite _leftWeatherIcon;
    [SerializeField]
    private UISprite _rightWeatherIcon;

    /// <summary>
    /// Half size, used for avatars sent off screen: the opposing team, and bench players who are
    /// not selected.
    /// </summary>
    static readonly Vector3 _avatarOutScale = new Vector3(0.5f, 0.5f, 1f);
    static readonly Vector3 _leftPosition = new Vector3(-203, 392f, 1f);
    static readonly Vector3 _rightPosition = new Vector3(203, 392f, 1f);
    /// <summary>
    /// Off-screen parking spot for bench avatars. They wait here until one of them is selected.
    /// </summary>
    static readonly Vector3 _benchAvatarOutPosition = new Vector3(150f, -600f, 1f);

    /// <summary>
    /// Evaluates to (0, 363, 0). Initialize places _equippedItemView here.
    /// </summary>
    static readonly Vector3 _enableSubGameItemPosition = new Vector3(0f, -500+863, 0f);

    /// <summary>
    /// Set while CoUpdateList is rebuilding the list. A second run waits for it to clear so that
    /// two rebuilds never overlap.
    /// </summary>
    private bool isUpdateList = false;

    /// <summary>
    /// One setting per batting slot, nine in all. Slot 0 is the largest at 1.7 scale. Slots 1–4 and
    /// 5–8 form two groups at different heights, and z rises by 5 from -45 to -5 across the slots.
    /// Each y is written as -550 plus an offset.
    /// </summary>
    static readonly List<DTAvatarController.DTAvatarSetting> _avatarSettings = new List<DTAvatarController.DTAvatarSetting>()
        {
            new DTAvatarController.DTAvatarSetting(new Vector3(128f, -550f + 477, -45f), new Vector3(1.7f, 1.7f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(260f, -550f + 465, -40f), new Vector3(1f, 1f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(363f, -550f + 440, -35f), new Vector3(1f, 1f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(462f, -550f + 445, -30f), new Vector3(0.9f, 0.9f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(546f, -550f + 443, -25f), new Vector3(0.8f, 0.8f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(300f, -550f + 570, -20f), new Vector3(1f, 1f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(406f, -550f + 543, -15f), new Vector3(1f, 1f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(509f, -550f + 535, -10f), new Vector3(0.9f, 0.9f, 1f)),
            new DTAvatarController.DTAvatarSetting(new Vector3(580f, -550f + 518, -5f), new Vector3(0.8f, 0.8f, 1f))
        };
    /// <summary>
    /// Same y, z and 1.7 scale as slot 0 but at x 111. The selected player's avatar moves here.
    /// </summary>
    readonly DTAvatarController.DTAvatarSetting _detailSetting = new DTAvatarController.DTAvatarSetting(new Vector3(111, -550 + 477, -45), new Vector3(1.7f, 1.7f, 1f));

    /// <summary>
    /// The sleep effect and comment are mirrored to whichever side the avatars stand on.
    /// </summary>
    static readonly Vector3 _sleepEffectLeftPos = new Vector3(-225f, -103f, 0f);
    static readonly Vector3 _sleepEffectRightPos = new Vector3(225, -103f, 0f);

    static readonly Vector3 _sleepCommentLeftPos = new Vector3(-310f, -340f, 0f);
    static readonly Vector3 _sleepCommentRightPos = new Vector3(310, -340f, 0f);

    enum ContentsType
    {
        Equip,
        Skill,
        Score,
    }

    /// <summary>
    /// Tab shown first: Initialize and every ShowDetail(true) reset the tabs to Skill.
    /// </summary>
    private ContentsType _startupTabType = ContentsType.Skill;
    /// <summary>
    /// Starts as Score, but Initialize calls ChangeContents, which overwrites it with the startup
    /// tab.
    /// </summary>
    private ContentsType _currentContentsType = ContentsType.Score;

    /// <summary>
    /// Looked up by playerId for every avatar this view moves or animates. A missing id throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<long, PlayerAvatarAnimation> _avatarDictionary;
    private GameInningType _teamType;
    /// <summary>
    /// Nine batting slots built by SetAvatarPosition in rotation order, starting from the top
    /// batter. CoUpdateList then re-sorts them by orderNumber.
    /// </summary>
    private List<GamePlayerData> _playerTeam = new List<GamePlayerData>();
    private GamePlayerData _selectPlayer;
    /// <summary>
    /// Scorebook entries paged on the batting score plate. A null value disables paging and the
    /// button updates.
    /// </summary>
    private List<ScorebookData> _scores;

    /// <summary>
    /// ベンチメンバーを格納するリスト
    /// </summary>
    private List<GamePlayerData> _benchPlayerList = new List<GamePlayerData>();

    /// <summary>
    /// This property and the two detail positions below build a new vector on each read.
    /// </summary>
    private Vector3 avatarOutPosition
    {
        get { return new Vector3(-600f, -75f, 1f); }
    }

    private Vector3 rightDetailPosition
    {
        get { return new Vector3(145f, -550f + 1228f, 0f); }
    }

    private Vector3 leftDetailPosition
    {
        get { return new Vector3(-145f, -550f + 1228f, 0f); }
    }

    /// <summary>
    /// Number of scorebook entries per plate page. Next, prev and UpdateButton all step by this
    /// amount.
    /// </summary>
    private int plateItemsCount
    {
        get { return 10; }
    }

    /// <summary>
    /// Must be called before SlideIn, because every avatar lookup depends on this map.
    /// </summary>
    public void SetAvatarSetting(Dictionary<long, PlayerAvatarAnimation> avatarDictionary)
    {
        _avatarDictionary = avatarDictionary;
    }

    /// <summary>
    /// Returns the shared static list itself, so callers must not modify it.
    /// </summary>
    private List<DTAvatarController.DTAvatarSetting> avatarSettings
    {
        get
        {
            return _avatarSettings;
        }
    }

    private DTAvatarController.DTAvatarSetting detailSetting
    {
        get
        {
            return _detailSetting;
        }
    }

    /// <summary>
    /// リストコンテナ取得
    /// </summary>
    public ListContainer listContainer
    {
        //リストコンテナ取得
        get
        {
            //選択中のゲーム情報
            GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
            //自チームかどうか
            bool isSelfTeam = gameDetail.GetTeamId(_teamType) == MyUserData.Instance.teamId;
            //通常2部制機能ON(体力Display)
            bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);
            //応援団機能ON(応援回数表示)
            bool isAllyPlayerEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Ally_Infirmary_And_Yell_Count_Display); 

            // The choice depends on two feature flags and on the team side. With the display flag
            // off, the plain list is used. With it on and the ally flag off, the yell-count list
            // is used. With both on, the yell-count list is used only when this team's id is the
            // user's team. The property is evaluated fresh on each access, so _teamType must
            // already be set.
            if (!isEnableYellCount)
            {
                return _listContainer;
            }
            if (!isAllyPlayerEnableYellCount)
            {
                return _yellCountListContainer;
            }
            if (isSelfTeam)
            {
                return _yellCountListContainer;
            }
            else
            {
                return _listContainer;
            }
        }
    }

    /// <summary>
    /// リストラベルルート取得
    /// </summary>
    public GameObject listLabelRoot
    {
        //リストラベルルート取得
        get
        {
            //選択中のゲーム情報
            GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
            //自チームかどうか
            bool isSelfTeam = gameDetail.GetTeamId(_teamType) == MyUserData.Instance.teamId;
            //通常2部制機能ON(体力Display)
            bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);
            //応援団機能ON(応援回数表示)
            bool isAllyPlayerEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Ally_Infirmary_And_Yell_Count_Display); 

            // Uses the same decision table as listContainer, so the label root always matches the
            // list container picked at the same moment.
            if (!isEnableYellCount)
            {
                return _listLabelRoot;
            }
            if (!isAllyPlayerEnableYellCount)
            {
                return _yellCountListLabelRoot;
            }
            if (isSelfTeam)
            {
                return _yellCountListLabelRoot;
            }
            else
            {
                return _listLabelRoot;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The player's parameters, as the scene file held them.
        _parameters = Held(_parameters);
        // All four list objects start hidden. SlideIn later turns on only the pair that
        // listContainer and listLabelRoot pick.
        _listContainer.gameObject.SetActive(false);
        _listLabelRoot.gameObject.SetActive(false);
        _yellCountListContainer.gameObject.SetActive(false);
        _yellCountListLabelRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the team side that every other method reads. Call this before SlideIn.
    /// </summary>
    public void SetTeamInningType(GameInningType teamType)
    {
        _teamType = teamType;
        var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
        // The next-batter marker goes to the left when this team's inning type equals the game's
        // identity inning type, otherwise to the right. The same test picks the left layout
        // everywhere else in this view.
        _nextBatterSprite.transform.localPosition = gameDetail.identityGameInningType == _teamType ? _leftPosition : _rightPosition;
    }

    /// <summary>
    /// The startup tab is applied twice: ChangeContents shows its content without animation, and
    /// the tab controller is switched to match it.
    /// </summary>
    public override void Initialize(DTFooter dtFooter)
    {
        base.Initialize(dtFooter);
        ChangeContents(_startupTabType);
        _tabController.ChangeTabView((int)_startupTabType, true);
        _equippedItemView.transform.localPosition = _enableSubGameItemPosition;
        if (_playerSkillView != null)
        {
            _playerSkillView.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// True while the detail panel is open, that is, after ShowDetail(true) and before
    /// ShowDetail(false).
    /// </summary>
    public bool IsShowDetail
    {
        get
        {
            return _detailRoot.activeSelf;
        }
    }

    /// <summary>
    /// Hides only the container and label root that the properties pick now. If the flags or team
    /// changed since SlideIn, a different pair may still be visible.
    /// </summary>
    public override void Format()
    {
        base.Format();
        listContainer.gameObject.SetActive(false);
        listLabelRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing for a null item. Otherwise it opens the item dialog with the selected player's
    /// fielding position type and player data, so _selectPlayer must be set.
    /// </summary>
    private void OpenEquipItemDialogWindow(UserGameItemLargeData userGameItem)
    {
        if(userGameItem != null)
        {
            SceneManager.Instance.AddScene<EquipItemDialogWindow>(
                null,
                new EquipItemDialogWindow.GameItemWindowParams(
                    _selectPlayer.defencePosition.GetFieldingPositionType(),
                    null,
                    userGameItem,
                    _selectPlayer.player,
                    null,
                    null,
                    false,
                    false
                ),
                false
            );
        }
    }

    /// <summary>
    /// The tab index is cast straight to ContentsType, so tab order must match the enum: Equip 0,
    /// Skill 1, Score 2.
    /// </summary>
    protected virtual void OnSelectTab(int tabIndex)
    {
        ChangeContentsWithAnimation((ContentsType)tabIndex);
    }

    /// <summary>
    /// Re-selecting the current tab only resets it in place. Otherwise the old and new contents
    /// slide together. Moving to a higher enum value slides left. For example, going from Skill to
    /// Score with a distance of 1000, Score starts at x 1000 and moves to 0, while Skill moves from
    /// 0 to -1000 and is then deactivated.
    /// </summary>
    private void ChangeContentsWithAnimation(ContentsType contentsType)
    {
        if (_currentContentsType == contentsType)
        {
            ChangeContents(contentsType);
        }
        else
        {
            // Input is blocked until the outgoing tween finishes and its completion hides the
            // shield again.
            ShieldManager.Instance.DisplayClearShield();

            GameObject current = GetContent(_currentContentsType);
            GameObject next = GetContent(contentsType);
            bool isSlideToLeft = _currentContentsType < contentsType;

            _currentContentsType = contentsType;

            // Finishing any running tween first keeps a half-done earlier slide from overwriting
            // the start positions set below.
            HOTween.Complete(current.transform);
            HOTween.Complete(next.transform);

            var currentPosition = current.transform.localPosition;
            currentPosition.x = 0f;
            current.transform.localPosition = currentPosition;

            var nextPosition = next.transform.localPosition;
            nextPosition.x = isSlideToLeft ? _contentsMovingDistance : -_contentsMovingDistance;
            next.transform.localPosition = nextPosition;

            current.SetActive(true);
            next.SetActive(true);

            currentPosition.x = isSlideToLeft ? -_contentsMovingDistance : _contentsMovingDistance;

            HOTween.To(
                current.transform,
                _benchAvatarShowDuration,
                new TweenParms()
                .Prop("localPosition", currentPosition)
                .Ease(EaseType.EaseInOutCubic)
                .OnComplete(() =>
                    {
                        ShieldManager.Instance.HideClearShield();
                        current.SetActive(false);
                    })
                );

            nextPosition.x = 0f;

            HOTween.To(
                next.transform,
                _benchAvatarShowDuration,
                new TweenParms()
                .Prop("localPosition", nextPosition)
                .Ease(EaseType.EaseInOutCubic)
                );
        }
    }

    /// <summary>
    /// Shows exactly one of the three contents and snaps it to the origin, with no tween.
    /// </summary>
    private void ChangeContents(ContentsType contentsType)
    {
        _currentContentsType = contentsType;

        _equipView.gameObject.SetActive(contentsType == ContentsType.Equip);
        _scoreView.gameObject.SetActive(contentsType == ContentsType.Score);
        _skillView.gameObject.SetActive(contentsType == ContentsType.Skill);

        var content = GetContent(_currentContentsType);
        content.gameObject.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns null only for a value outside the three enum cases. Callers use the result without a
    /// null check.
    /// </summary>
    private GameObject GetContent(ContentsType type)
    {
        switch (type)
        {
            case ContentsType.Equip:
                return _equipView.gameObject;
            case ContentsType.Score:
                return _scoreView.gameObject;
            case ContentsType.Skill:
                return _skillView.gameObject;
        }
        return null;
    }

    /// <summary>
    /// The timer is stopped here and restarted only when SlideOut's avatar reset completes. Weather
    /// icons and sleep overlays are hidden until a player is selected. The base slide-in is
    /// deferred until CoUpdateList has filled the list.
    /// </summary>
    public override void SlideIn(DTFooterViewSetupCallback callback)
    {
        _dtFooter.dtRoot.isCountTimer = false;

        _leftWeatherIcon.gameObject.SetActive(false);
        _rightWeatherIcon.gameObject.SetActive(false);

        _listRoot.SetActive(true);
        _detailRoot.SetActive(false);
        if (_sleepEffect != null)
        {
            _sleepEffect.gameObject.SetActive(false);
        }
        if (_sleepComment != null)
        {
            _sleepComment.gameObject.SetActive(false);
        }
        SetAvatarPosition();
        listContainer.gameObject.SetActive(true);
        listLabelRoot.gameObject.SetActive(true);
        StartCoroutine(CoUpdateList(() => { base.SlideIn(callback); }, _teamType));
    }



    /// <summary>
    /// Rebuilds the member list for the given team side. It waits a frame at a time while another
    /// rebuild runs, clears the list, and yields one more frame before adding rows. Starters come
    /// first in orderNumber order, then bench players if the yell-count display flag is on. The
    /// callback runs before the busy flag is cleared.
    /// </summary>
    private IEnumerator CoUpdateList(DTFooterViewSetupCallback callback, GameInningType type)
    {
        while (isUpdateList)
        {
            yield return 0;
        }

        GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
        var topBatterOrder = detail.GetTopBatterOrder(type);
        isUpdateList = true;

        listContainer.Clear();
        yield return 0;

        // Sorting happens in place, so _playerTeam is in orderNumber order from here on.
        // SetAvatarPosition builds it in rotation order instead.
        _playerTeam.Sort((a,b) => a.orderNumber - b.orderNumber);
        var items = new List<ListItemParam>();
        foreach (var player in _playerTeam)
        {
            var item = new GameMemberListItem.GameMemberListItemParam(
                player,
                detail.identityGameInningType == type,
                topBatterOrder == player.orderNumber,
                OnSelect,
                player
            );
            items.Add(item);
        }

        //通常2部制機能ON(体力Display)
        bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);
        if (isEnableYellCount && _benchPlayerList != null && _benchPlayerList.Count > 0)
        {
            foreach (var player in _benchPlayerList)
            {
                var item = new GameMemberListItem.GameMemberListItemParam(
                player,
                detail.identityGameInningType == type,
                topBatterOrder == player.orderNumber,
                OnSelect,
                player
                );
                items.Add(item);
            }

            listContainer.Set<GameMemberListItem>(items, false);
            // The spacer is inserted at index _playerTeam.Count, which falls between the last
            // starter row and the first bench row.
            listContainer.InsertSpacer<SpacerListItem>(_playerTeam.Count, true, true);
        }
        else
        {
            listContainer.Set<GameMemberListItem>(items, false);
        }

        listContainer.Reposition();
        
        if (callback != null)
        {
            callback();
        }
        isUpdateList = false;
    }

    /// <summary>
    /// Restores a normal, non-static face and releases bone animation for every member of this
    /// team. It then resets the avatars to their timeline positions through the footer's
    /// controller, and re-enables the timer that SlideIn stopped.
    /// </summary>
    public override void SlideOut(DTFooterViewSetupCallback callback)
    {
        GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
        List<GamePlayerData> member = gameDetail.GetMember(_teamType);

        foreach (GamePlayerData playerData in member)
        {
            // Indexing throws if a member has no avatar entry, so the null check below only covers
            // an entry whose value is null.
            PlayerAvatarAnimation anim = _avatarDictionary[playerData.playerId];
            if (anim != null)
            {
                anim.isStaticFace = false;
                anim.face = BaseAvatarAnimation.Face.Normal;
                anim.ReleaseBoneAnimation();
            }
        }

        _dtFooter.StartCoroutine(_dtFooter.avatarController.CoResetTimelineAvatarPosition(0f, 0.25f, () =>
        {
            _dtFooter.dtRoot.isCountTimer = true;
        }, true));

        base.SlideOut(callback);
    }

    /// <summary>
    /// Arranges the three avatar groups. This team's nine batters take slots in rotation from the
    /// top batter. This team's bench players snap off screen at once with a duration of 0. The
    /// opposing team's avatars tween to avatarOutPosition at half scale.
    /// </summary>
    public void SetAvatarPosition()
    {
        var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
        _playerTeam.Clear();

        List<GamePlayerData> member = gameDetail.GetTeamMember(_teamType);
        int topBatterOrder = gameDetail.GetTopBatterOrder(_teamType);


        // Rotation example: with a top batter of 7, i = 0 gives order 7, i = 2 gives 9, and i = 3
        // gives 10, which wraps to 1. Slot 0 therefore always holds the current top batter.
        for (int i = 0; i < 9; i++)
        {
            int order = topBatterOrder + i;
            if (order > 9)
            {
                order -= 9;
            }

            GamePlayerData player = member.Find(o => o.orderNumber == order);
            if (player != null)
            {
                PlayAnimation(player, false);

                _dtFooter.avatarController.TweenToAvatarSetting(
                    null,
                    _teamType == gameDetail.identityGameInningType,
                    _avatarDictionary[player.playerId].transform,
                    0.2f,
                    avatarSettings[i].position,
                    avatarSettings[i].scale,
                    EaseType.EaseInOutCubic,
                    EaseType.EaseInOutCubic);
            }
            // One entry is added per slot even when no member has that order, so _playerTeam can
            // contain nulls.
            _playerTeam.Add(player);

        }
        // --------------------------------
        // ベンチにいるメンバーを取得する(暫定)
        // --------------------------------
        member = gameDetail.GetMember(_teamType);
        // ベンチメンバーを初期化
        _benchPlayerList.Clear();

        // 通常2部制機能ON(体力Display)
        bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display); 
        // Only members with orderNumber 0 or less pass this filter. They are bench players when
        // the yell-count flag is on, and otherwise only their animation is released.
        foreach (GamePlayerData player in member)
        {
            // プレイヤーがスタメンの時はcontinueを使って、そこから先に進ませない。プレイヤーがベンチの時は、「_benchAvatarOutPosition」に持っていく
            if (player.orderNumber > 0)
            {
                continue;
            }

            if (isEnableYellCount)
            {
                _benchPlayerList.Add(player);
                PlayAnimation(player, false);
            }
            else
            {
                _avatarDictionary[player.playerId].ReleaseBoneAnimation();
            }

            // Bench avatars take the detail scale of 1.7 even while parked, so they are already at
            // full size when one is brought in as the selected player.
            _dtFooter.avatarController.TweenToAvatarSetting(
                    null,
                    _teamType == gameDetail.identityGameInningType,
                    _avatarDictionary[player.playerId].transform,
                    0f,
                    _benchAvatarOutPosition,
                    detailSetting.scale,
                    EaseType.EaseInOutCubic,
                    EaseType.EaseInOutCubic
            );
        }


        // Reverse() gives the opposing side. Those avatars are always tweened with the left-side
        // flag set to true, whichever side this team is on.
        member = gameDetail.GetMember(_teamType.Reverse());

        foreach (GamePlayerData player in member)
        {
            _avatarDictionary[player.playerId].ReleaseBoneAnimation();

            _dtFooter.avatarController.TweenToAvatarSetting(
                null,
                true,
                _avatarDictionary[player.playerId].transform,
                0.2f,
                avatarOutPosition,
                _avatarOutScale,
                EaseType.EaseInOutCubic,
                EaseType.EaseInOutCubic
            );
        }
    }

    /// <summary>
    /// Clones the plate prefab under _plateRoot. The next and prev handlers destroy old clones once
    /// their slide-out finishes.
    /// </summary>
    private GameDTTeamStatusBattingScorePlate CreateScorePlate()
    {
        return Beltelio.Util.ObjectUtil.CloneGameObject<GameDTTeamStatusBattingScorePlate>(_platePrefab, _plateRoot);
    }

    /// <summary>
    /// A null list clears _scores and leaves any existing plate in place without paging. A non-null
    /// list creates a plate if there is none and shows its first page.
    /// </summary>
    private void UpdateBatterScorePlate(List<ScorebookData> datas)
    {
        _scores = datas;
        if (_scores != null)
        {
            if (_currentPlate == null)
            {
                _currentPlate = CreateScorePlate();
            }
            ShowBatterScore();
        }
    }

    /// <summary>
    /// Always restarts at page 0 and slides the existing plate in from the right.
    /// </summary>
    private void ShowBatterScore()
    {
        if (_scores != null && _currentPlate != null)
        {
            _plateTopIndex = 0;
            _currentPlate.SetScoreList(_scores, _plateTopIndex);
            SlidePlate(_currentPlate.gameObject, true);
            UpdateButton();
        }
    }

    /// <summary>
    /// The old plate slides out to the left and is destroyed when its tween completes. A new plate
    /// for the next ten entries slides in from the right. For example, with 23 entries, going from
    /// index 10 to 20 shows entries 20 to 22.
    /// </summary>
    private void OnClickNextPlate()
    {
        if (_scores != null && _currentPlate != null)
        {
            GameObject oldPlate = _currentPlate.gameObject;
            SlidePlate(oldPlate, false, false, () =>
            {
                if (oldPlate != null)
                {
                    GameObject.Destroy(oldPlate);
                }
            });

            GameDTTeamStatusBattingScorePlate plate = CreateScorePlate();
            _plateTopIndex += plateItemsCount;
            plate.SetScoreList(_scores, _plateTopIndex);

            _currentPlate = plate;
            SlidePlate(plate.gameObject, true);
            UpdateButton();
        }
    }

    /// <summary>
    /// Mirrors OnClickNextPlate: the old plate leaves to the right and the new one enters from the
    /// left. The index drops by ten. Unlike the next handler, it has no null guard for _scores or
    /// _currentPlate.
    /// </summary>
    private void OnClickPrevPlate()
    {
        GameObject oldPlate = _currentPlate.gameObject;

        SlidePlate(oldPlate, false, true, () =>
        {
            if (oldPlate != null)
            {
                GameObject.Destroy(oldPlate);
            }
        });

        GameDTTeamStatusBattingScorePlate plate = CreateScorePlate();
        _plateTopIndex -= plateItemsCount;
        plate.SetScoreList(_scores, _plateTopIndex);

        _currentPlate = plate;
        SlidePlate(plate.gameObject, true, true);
        UpdateButton();
    }

    /// <summary>
    /// Slide-in goes from movingDistance to 0, and slide-out goes from 0 to -movingDistance.
    /// isRightToLeft flips the sign. With a distance of 1000, a default slide-in starts at x 1000
    /// and a default slide-out ends at x -1000.
    /// </summary>
    private void SlidePlate(GameObject plate, bool isSlideIn, bool isRightToLeft = false, Action onComplete = null)
    {
        float movingDistance = isRightToLeft ? -_contentsMovingDistance : _contentsMovingDistance;

        var currentPosition = isSlideIn ? new Vector3(movingDistance, 0f, 0f) : Vector3.zero;
        var nextPosition = isSlideIn ? Vector3.zero : new Vector3(-movingDistance, 0f, 0f);

        plate.transform.localPosition = currentPosition;

        HOTween.To(
            plate.transform,
            _benchAvatarShowDuration,
            new TweenParms()
                .Prop("localPosition", nextPosition)
                .Ease(EaseType.EaseInOutCubic)
                .OnComplete(() => 
                {
                    if (onComplete != null)
                    {
                        onComplete(); 
                    }
                })
        );
    }

    /// <summary>
    /// With 23 entries and pages of 10: at index 0, prev is hidden and next is shown. At index 10,
    /// both are shown. At index 20, next is hidden because 23 is not greater than 30.
    /// </summary>
    private void UpdateButton()
    {
        if (_scores != null)
        {
            _prevPlateButton.gameObject.SetActive((_plateTopIndex > 0));
            _nextPlateButton.gameObject.SetActive((_scores.Count > (_plateTopIndex + plateItemsCount)));
        }
    }

    /// <summary>
    /// Opening the panel fills it from _selectPlayer, which must be set. It fills the header,
    /// parameters, score block, equipment and skills, and resets the tabs. Closing it clears the
    /// selection and scores, shows the list again, and tweens starters back to their slots and
    /// bench players back off screen. The shield stays up until the last of those tweens completes.
    /// </summary>
    public void ShowDetail(bool isShow)
    {
        _detailRoot.SetActive(isShow);
        if (isShow)
        {
            // Completing the tab selector's tween first stops it from fighting the immediate tab
            // reset done here and again at the end of this branch.
            HOTween.Complete(_tabController.Selector.transform);
            ChangeContents(_startupTabType);

            if (_selectPlayer != null && _selectPlayer.player != null)
            {
                _equipView.ShowEquipment(
                false,
                UserGameItemLargeData.mainEquipItemPriority,
                _selectPlayer.user != null ? _selectPlayer.user.id : 0,
                _selectPlayer.player.GetEquippedData(UserGameItemLargeData.mainEquipItemPriority),
                _selectPlayer.player.fieldingPositionType,
                _selectPlayer.stamina,
                null);
            }
            // The list is hidden while details are open and shown again by the closing branch.
            _listRoot.gameObject.SetActive(false);

            _position.spriteName = SpriteNameUtil.GetPositionIconSpriteName(35, _selectPlayer.defencePosition);
            _position.MakePixelPerfect();
            _name.text = _selectPlayer.name;
            _staminaSlider.SetStamina(_selectPlayer.stamina, _selectPlayer.maxStamina);

            // Fallback chain for the position: defence position first. If that is None, the
            // participated position, unless it is also None, and then the player's own fielding
            // position type. Only Fielder and Pitcher show a score block.
            FieldingPositionType position = _selectPlayer.defencePosition.GetFieldingPositionType();
            if (position == FieldingPositionType.None)
            {
                position = _selectPlayer.participatedFieldingPositionType != FieldingPositionType.None ?
                    _selectPlayer.participatedFieldingPositionType :
                    _selectPlayer.player.fieldingPositionType;
            }
             
            _parameters.SetParameter(position, _selectPlayer.player.validAbility, _selectPlayer.stamina);

            _battingScoreRoot.gameObject.SetActive(position == FieldingPositionType.Fielder);
            _pitchingScoreRoot.gameObject.SetActive(position == FieldingPositionType.Pitcher);

            if (position == FieldingPositionType.Fielder)
            {
                #region 打撃
                if (_selectPlayer.gameBattingScore != null)
                {
                    // Batting slots: 0 holds appearances, 1 holds hits and 2 holds ribby. With no
                    // batting score, all three are set to 0.
                    _battingScores[0].number = _selectPlayer.gameBattingScore.appearance;
                    _battingScores[1].number = _selectPlayer.gameBattingScore.hitTotal;
                    _battingScores[2].number = _selectPlayer.gameBattingScore.ribby;
                }
                else
                {
                    _battingScores[0].number = 
                    _battingScores[2].number = 
                    _battingScores[1].number = 0;
                }

				var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
				var scoreBookList = gameDetail.GetPlayerScoreBookList(_selectPlayer);

                // Only fielders get the paged scorebook plate. Pitchers show the five fixed
                // pitching numbers below instead.
                UpdateBatterScorePlate(scoreBookList);
                #endregion
            }
            else if (position == FieldingPositionType.Pitcher)
            {
                #region 投球
                if (_selectPlayer.gamePitchingScore != null)
                {
                    // Pitching slots: 0 innings, 1 hits, 2 earned runs, 3 strikeouts and 4 walks.
                    // With no pitching score, all five are set to 0.
                    _pitchingScores[0].number = _selectPlayer.gamePitchingScore.inning;
                    _pitchingScores[1].number = _selectPlayer.gamePitchingScore.hitTotal;
                    _pitchingScores[2].number = _selectPlayer.gamePitchingScore.earnedRun;
                    _pitchingScores[3].number = _selectPlayer.gamePitchingScore.strikeout;
                    _pitchingScores[4].number = _selectPlayer.gamePitchingScore.walk;
                }
                else
                {
                    _pitchingScores[0].number =
                    _pitchingScores[4].number =
                    _pitchingScores[3].number =
                    _pitchingScores[2].number =
                    _pitchingScores[1].number = 0;
                }
                #endregion
            }

            GamePlayerDetailData player = _selectPlayer.player;

            if (player != null)
            {
                var gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
                // Uses the league of the game's block when it exists, and otherwise the user's own
                // league.
                LeagueMinimumData leagueMinimumData = gameDetail.block != null ? gameDetail.block.league : null;
                if (leagueMinimumData == null)
                {
                    leagueMinimumData = MyUserData.Instance.league;
                }

                // The main slot passes false as the first argument. Each sub slot passes true when
                // the league's maxGameItemPriority is lower than that slot's priority. For
                // example, a league maximum below sub1 makes both sub rows true.
                _equippedItemView.ShowEquipment( false, UserGameItemLargeData.mainEquipItemPriority, player.userId, player.GetEquippedData(UserGameItemLargeData.mainEquipItemPriority), player.fieldingPositionType, player.stamina, null);
                _equippedItemView.ShowEquipment( (leagueMinimumData.maxGameItemPriority < UserGameItemLargeData.sub1EquipItemPriority), UserGameItemLargeData.sub1EquipItemPriority, player.userId, player.GetEquippedData(UserGameItemLargeData.sub1EquipItemPriority), player.fieldingPositionType, player.stamina, null);
                _equippedItemView.ShowEquipment( (leagueMinimumData.maxGameItemPriority < UserGameItemLargeData.sub2EquipItemPriority), UserGameItemLargeData.sub2EquipItemPriority, player.userId, player.GetEquippedData(UserGameItemLargeData.sub2EquipItemPriority), player.fieldingPositionType, player.stamina, null);
                _equipView.ShowEquipment( (leagueMinimumData.maxGameItemPriority < UserGameItemLargeData.sub1EquipItemPriority), UserGameItemLargeData.sub1EquipItemPriority, player.userId, player.GetEquippedData(UserGameItemLargeData.sub1EquipItemPriority), player.fieldingPositionType, player.stamina, null);
                _equipView.ShowEquipment( (leagueMinimumData.maxGameItemPriority < UserGameItemLargeData.sub2EquipItemPriority), UserGameItemLargeData.sub2EquipItemPriority, player.userId, player.GetEquippedData(UserGameItemLargeData.sub2EquipItemPriority), player.fieldingPositionType, player.stamina, null);

                // The flag is true only for a player who is not active.
                bool displayIdentityFlag = false;

                if (!_selectPlayer.isActive)
                {
                    displayIdentityFlag = true;
                }

                if (_playerSkillView != null)
                {
                    _playerSkillView.SetUp(null, player.playerSkills, player.fieldingPositionType, player.stamina, null, displayIdentityFlag);
                }
            }

            // Resetting the tab controller to the startup tab matches the ChangeContents call made
            // above.
            _tabController.ChangeTabView((int)_startupTabType, true);
        }
        else
        {
            ShieldManager.Instance.DisplayClearShield();

            // Each starter and bench tween adds one, and each completion subtracts one. The shield
            // is hidden when the count reaches zero.
            int tweenCount = 0;
            _scores = null;

            GameDetailData gameDetail = GameServiceGenerated.New().GetSelectedGameDetail();
            _selectPlayer = null;
            _listRoot.gameObject.SetActive(true);

            int topBatterOrder = gameDetail.GetTopBatterOrder(_teamType);

            // Uses the same top-batter rotation as SetAvatarPosition. Players are looked up in
            // _playerTeam by order, so the sorted list still maps each order to its rotated slot.
            for (int i = 0; i < 9; i++)
            {
                int order = topBatterOrder + i;
                if (order > 9)
                {
                    order -= 9;
                }

                GamePlayerData player = _playerTeam.Find(o => o.orderNumber == order);
                if (player != null)
                {
                    PlayAnimation(player, false);

                    tweenCount++;
                    _dtFooter.avatarController.TweenToAvatarSetting(
                        () =>
                        {
                            tweenCount--;
                            if (tweenCount <= 0)
                            {
                                ShieldManager.Instance.HideClearShield();
                            }
                        },
                        _teamType == gameDetail.identityGameInningType,
                        _avatarDictionary[player.playerId].transform,
                        0.2f,
                        avatarSettings[i].position,
                        avatarSettings[i].scale,
                        EaseType.EaseInOutCubic,
                        EaseType.EaseInOutCubic);
                }
            }

            if (_sleepEffect != null)
            {
                _sleepEffect.gameObject.SetActive(false);
            }
            if (_sleepComment != null)
            {
                _sleepComment.gameObject.SetActive(false);
            }

            //ベンチの選手も元位置に戻す

            //通常2部制機能ON(体力Display)
            bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);
            if (isEnableYellCount && _benchPlayerList != null && _benchPlayerList.Count > 0)
            {
                // Bench avatars return to the parking spot with a back-ease on the first ease
                // argument, at the same 1.7 scale used when they were first parked.
                foreach (var player in _benchPlayerList)
                {
                    tweenCount++;

                    _dtFooter.avatarController.TweenToAvatarSetting(
                        () =>
                        {
                            tweenCount--;
                            if (tweenCount <= 0)
                            {
                                ShieldManager.Instance.HideClearShield();
                            }
                        },
                        _teamType == gameDetail.identityGameInningType,
                        _avatarDictionary[player.playerId].transform,
                        0.2f,
                        _benchAvatarOutPosition,
                        detailSetting.scale,
                        EaseType.EaseInBack,
                        EaseType.EaseInOutCubic
                    );
                }
            }
        }
    }

    /// <summary>
    /// The row's data becomes the selection. Starters are laid out first, then bench players if the
    /// yell-count flag is on. Each call keeps its own tween count for hiding the shield.
    /// </summary>
    private void OnSelect(GameMemberListItem listItem)
    {
        _selectPlayer = listItem.param.data;
        if (_selectPlayer != null)
        {
            GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();

            SetAvatarShowDetailPosition(detail, _playerTeam);

            //通常2部制機能ON(体力Display)
            bool isEnableYellCount = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);

            if (isEnableYellCount && _benchPlayerList != null && _benchPlayerList.Count > 0)
            {
                SetAvatarShowDetailPosition(detail, _benchPlayerList);
            }
        }
    }

    /// <summary>
    /// Sets one avatar's face and pose from its active state. With the early-kickout flag, an
    /// inactive player stands paused with a normal face. Without it, an inactive player stays in a
    /// paused Tired pose with closed eyes. The sleep overlays change only when isSelected is true,
    /// so non-selected players never touch them.
    /// </summary>
    private void PlayAnimation(GamePlayerData playerData, bool isSelected)
    {
        PlayerAvatarAnimation anim = _avatarDictionary[playerData.playerId];
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Early_Kickout))
        {
            if (playerData.isActive)
            {
                anim.isStaticFace = true;
                anim.face = BaseAvatarAnimation.Face.Smiley;
                anim.Play(PlayerAvatarAnimation.AnimationName.Stand);

                if (isSelected && _sleepEffect != null && _sleepComment != null)
                {
                    _sleepEffect.gameObject.SetActive(false);
                    _sleepComment.gameObject.SetActive(false);
                }
            }
            else
            {
                anim.isStaticFace = true;
                anim.face = BaseAvatarAnimation.Face.Normal;
                anim.PlayThenPause(PlayerAvatarAnimation.AnimationName.Stand);

                if (isSelected && _sleepEffect != null)
                {
                    //「zzzアニメーション」の非表示
                    _sleepEffect.gameObject.SetActive(false);
                    //「３時間は体力が回復しない」コメントの表示
                    _sleepComment.gameObject.SetActive(true);
                    _sleepLabel.text = Localization.instance.Get("game_chara_skill_sleep_hour");
                }
            }
        }
        else
        {
            if (playerData.isActive)
            {
                anim.isStaticFace = false;
                anim.face = BaseAvatarAnimation.Face.Normal;
                anim.Play(PlayerAvatarAnimation.AnimationName.Stand);

                if (isSelected && _sleepEffect != null && _sleepComment != null)
                {
                    _sleepEffect.gameObject.SetActive(false);
                    _sleepComment.gameObject.SetActive(false);
                }
            }
            else
            {
                anim.isStaticFace = true;
                anim.face = BaseAvatarAnimation.Face.ClosedEye;
                anim.PlayThenPause(PlayerAvatarAnimation.AnimationName.Tired);

                if (isSelected && _sleepEffect != null)
                {
                    _sleepEffect.gameObject.SetActive(true);
                    // Starts the zzz clip at a random point in its length rather than at its first
                    // frame.
                    _sleepEffect[_sleepEffect.clip.name].time = UnityEngine.Random.Range(0, _sleepEffect.clip.length);
                    _sleepComment.gameObject.SetActive(true);
                    // The sleep text is filled with the master-data limit of days a user may be
                    // inactive.
                    _sleepLabel.text = string.Format(Localization.instance.Get("game_chara_skill_sleep"), MasterDataManager.activeUserMaximumInactiveDays);
                }
            }
        }   
    }

    /// <summary>
    /// For each player in the list: the selected one moves to detailSetting, other starters move to
    /// x -780 keeping their slot's y, z and scale, and other bench players go to the parking spot
    /// at half scale. A selected bench player enters with EaseOutBack over 0.3 seconds. The
    /// selected player's tween completion opens the detail panel.
    /// </summary>
    private void SetAvatarShowDetailPosition(GameDetailData gameDetail, List<GamePlayerData> playerList)
    {
        ShieldManager.Instance.DisplayClearShield();

        int tweenCount = 0;
        bool isLeftTeam = _teamType == gameDetail.identityGameInningType;

        for (int i = 0; i < playerList.Count; ++i)
        {
            EaseType easeType = EaseType.EaseInOutCubic;
            DTAvatarController.DTAvatarSetting setting = null;
            GamePlayerData data = playerList[i];

            float duration = 0.2f;
            if (data.playerId == _selectPlayer.playerId)
            {
                setting = detailSetting;

                if (data.orderNumber <= 0)
                {
                    easeType = EaseType.EaseOutBack;
                    duration = _benchAvatarShowDuration;
                }
            }
            else
            {
                if (data.orderNumber <= 0)
                {
                    setting = new DTAvatarController.DTAvatarSetting(_benchAvatarOutPosition, _avatarOutScale);
                    easeType = EaseType.EaseInBack;
                }
                else
                {
                    // Reads avatarSettings by list index i, so the result depends on how the
                    // passed list is ordered.
                    setting = new DTAvatarController.DTAvatarSetting(new Vector3(-780f, avatarSettings[i].position.y, avatarSettings[i].position.z), avatarSettings[i].scale);
                }
            }

            // The details go on the side opposite the avatars: a left team gets the right detail
            // position and the left weather icon. These values are rewritten on every pass of the
            // loop.
            _detailParameters.transform.localPosition = isLeftTeam ? rightDetailPosition : leftDetailPosition;
            if (isLeftTeam)
            {
                _rightWeatherIcon.gameObject.SetActive(false);
                Weather.SetWeatherIcon(_leftWeatherIcon, _selectPlayer.player.playerWeatherAttribute, Weather.IconSize.Chara_60);
            }
            else
            {
                _leftWeatherIcon.gameObject.SetActive(false);
                Weather.SetWeatherIcon(_rightWeatherIcon, _selectPlayer.player.playerWeatherAttribute, Weather.IconSize.Chara_60);
            }

            tweenCount++;

            _dtFooter.avatarController.TweenToAvatarSetting(
                () =>
                {
                    tweenCount--;

                    if (data.playerId == _selectPlayer.playerId)
                    {
                        ShowDetail(true);
                    }

                    if (tweenCount <= 0)
                    {
                        ShieldManager.Instance.HideClearShield();
                    }
                },
                isLeftTeam,
                _avatarDictionary[data.playerId].transform,
                duration,
                setting.position,
                setting.scale,
                easeType,
                EaseType.EaseInOutCubic);

            if (_sleepEffect != null)
            {
                _sleepEffect.transform.localPosition = (isLeftTeam) ? _sleepEffectLeftPos : _sleepEffectRightPos;
            }
            if (_sleepComment != null)
            {
                _sleepComment.transform.localPosition = (isLeftTeam) ? _sleepCommentLeftPos : _sleepCommentRightPos;
            }

            // Only the selected player's call passes isSelected true, which lets it show or hide
            // the sleep overlays.
            PlayAnimation(data, data.playerId == _selectPlayer.playerId);
        }
    }

    /// <summary>
    /// Replaces each member row's data with the current entry for the same playerId from the
    /// selected game, then redraws the row. Spacer rows fail the cast and are skipped.
    /// </summary>
    public void UpdateItems()
    {
        GameState gameState = GameServiceGenerated.New().GetState();
        GameDetailData gameDetail = gameState.selectedGame;
        foreach (ListItemBase item in listContainer.items)
        {
            GameMemberListItem gameMemberListItem = item as GameMemberListItem;
            if (gameMemberListItem != null)
            {
                gameMemberListItem.param.data = gameDetail.GetGamePlayerData(gameMemberListItem.param.data.playerId);
                gameMemberListItem.UpdateView();
            }
        }
    }

    /// <summary>
    /// The handlers numbered 1, 2 and 3 map to the main, sub1 and sub2 equipment priorities.
    /// </summary>
    private void OnTapBat1()
    {
        OnTapBat(UserGameItemLargeData.mainEquipItemPriority);
    }

    private void OnTapGlove1()
    {
        OnTapGlove(UserGameItemLargeData.mainEquipItemPriority);
    }

    private void OnTapSpike1()
    {
        OnTapSpike(UserGameItemLargeData.mainEquipItemPriority);
    }

    private void OnTapBat2()
    {
        OnTapBat(UserGameItemLargeData.sub1EquipItemPriority);
    }

    private void OnTapGlove2()
    {
        OnTapGlove(UserGameItemLargeData.sub1EquipItemPriority);
    }

    private void OnTapSpike2()
    {
        OnTapSpike(UserGameItemLargeData.sub1EquipItemPriority);
    }

    private void OnTapBat3()
    {
        OnTapBat(UserGameItemLargeData.sub2EquipItemPriority);
    }

    private void OnTapGlove3()
    {
        OnTapGlove(UserGameItemLargeData.sub2EquipItemPriority);
    }

    private void OnTapSpike3()
    {
        OnTapSpike(UserGameItemLargeData.sub2EquipItemPriority);
    }

    /// <summary>
    /// Reads the selected player's equipment set for the given priority. If there is no set,
    /// nothing happens. Otherwise the bat is passed on, and a null bat is ignored by the dialog
    /// opener.
    /// </summary>
    private void OnTapBat(int priority)
    {
        var user = _selectPlayer.player.GetEquippedData(priority);
        if (user != null)
        {
            OpenEquipItemDialogWindow(user.bat);
        }
    }

    /// <summary>
    /// Same lookup as OnTapBat, but opens the glove of that priority.
    /// </summary>
    private void OnTapGlove(int priority)
    {
        var user = _selectPlayer.player.GetEquippedData(priority);
        if (user != null)
        {
            OpenEquipItemDialogWindow(user.glove);
        }
    }

    /// <summary>
    /// Same lookup as OnTapBat, but opens the spike of that priority.
    /// </summary>
    private void OnTapSpike(int priority)
    {
        var user = _selectPlayer.player.GetEquippedData(priority);
        if (user != null)
        {
            OpenEquipItemDialogWindow(user.spike);
        }
    }
}
