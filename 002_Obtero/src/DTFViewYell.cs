/*
 * Runs the in-game footer panel for sending yells to teammates. SlideIn waits for the timeline
 * avatars to leave the screen, then fills a pager with every teammate except the local player.
 * OnClickItem selects one teammate and shows their stamina, position and a confirm balloon, and
 * DeselectItem undoes that. OnClickSendYell sends the yell to the game service, or to the tutorial
 * service during the first-game tutorial, and CoPlayYellEffect plays the result: cut-in, timeline
 * entry, stamina recovery and grid refresh. A yell-battle panel, in an old or new layout chosen by
 * feature flag, compares both teams' yell counts; _current, _currentGame and _avatarDictionary are
 * shared state, so SetAvatarSetting must run before SlideIn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// The overrides below call into DTFooterViewBase at chosen points, so the base slide callbacks
/// fire only after this view's own avatar tweens or grid setup have finished.
/// </summary>
public class DTFViewYell : DTFooterViewBase
{
    [SerializeField]
    private DTFGridPager _gridPager;
    [SerializeField]
    private DTFGridPager _gridPagerInfirmaryIcon;
    [SerializeField]
    private GameObject _overPanel;
    [SerializeField]
    private GameObject _confirmRoot;
    [SerializeField]
    private GameObject _confirmChild;
    [SerializeField]
    private Button _sendYellButton;
    [SerializeField]
    private GameObject _position;
    [SerializeField]
    private UILabel _positionLabel;
    [SerializeField]
    private GameObject _flicker;
    [SerializeField]
    private UILabel _flickerLabel;
    [SerializeField]
    private AnimationPrefab _yellAnimationPrefab;
    private YellAnimation _yellAnimation;
    [SerializeField]
    private AnimationPrefab _yellBackgroundAnimationPrefab;
    private YellBackgroundAnimation _yellBackgroundAnimation;
    [SerializeField]
    private UIWidget _yellEffectTargetWidgetFront;
    [SerializeField]
    private UIWidget _yellEffectTargetWidgetBack;
    [SerializeField]
    private GameObject _staminaSliderRoot;
    [SerializeField]
    private StaminaSlider _staminaSlider;

    //新イエールポインタ
    [SerializeField]
    private UILabel _yellCount;

    //イエールポインタ用
    [SerializeField]
    private GameObject _deselectCollider;

    [SerializeField]
    private DTBalloon _cutieMessage;

    [SerializeField]
    private Button _yellBattleButton;

    // 旧イエール合戦 (引換券導入前パターン)
    [SerializeField]
    private GameObject _yellBattleRootOld;

    /// <summary>
    /// Holds a large and a small voice object for one team; UpdateYellBattle chooses which of the
    /// two is active from the yell ratio.
    /// </summary>
    [Serializable]
    private class _yellBattleVoice
    {
        public GameObject sizeL;
        public GameObject sizeS;
    }
    [SerializeField]
    private _yellBattleVoice _myTeamVoice;
    [SerializeField]
    private _yellBattleVoice _enemyVoice;
    [SerializeField]
    private UILabel _myTeamName;
    [SerializeField]
    private UILabel _enemyTeamName;
    [SerializeField]
    private NumberImage _myTeamYellCount;
    [SerializeField]
    private NumberImage _enemyTeamYellCount;
    [SerializeField]
    private Transform _yellDisc;
    [SerializeField]
    private ItemIcon _itemIcon;
    [SerializeField]
    private UILabel _rewardLabel;


    // 新イエール合戦 (引換券導入後パターン)
    [SerializeField]
    private GameObject _yellBattleRootNew;
    [SerializeField]
    private _yellBattleVoice _myTeamVoiceNew;
    [SerializeField]
    private _yellBattleVoice _enemyVoiceNew;
    [SerializeField]
    private UILabel _myTeamNameNew;
    [SerializeField]
    private UILabel _enemyTeamNameNew;
    [SerializeField]
    private NumberImage _myTeamYellCountNew;
    [SerializeField]
    private NumberImage _enemyTeamYellCountNew;
    [SerializeField]
    private UISprite _yellGauge;

    // 現在参照中のイエール合戦Rootオブジェクト
    private GameObject _yellBattleRoot;

    /// <summary>
    /// Avatars tween between _avatarInsertStartPosition (y -600, below the panel) and this resting
    /// point; both share x 105, so avatars enter and leave vertically.
    /// </summary>
    private static readonly Vector3 _avatarPosition = new Vector3(105f, -95f, 0.0f);
    private static readonly Vector3 _avatarScale = new Vector3(1.5f, 1.5f, 1f);
    private static readonly Vector3 _avatarInsertStartPosition = new Vector3(105f, -600f, 0.0f);
    /// <summary>
    /// Number of seconds between toggles of the position and flicker labels in Update.
    /// </summary>
    private static readonly float flickerTime = 1f;

    // イエールポインタの値
    private float _timer = flickerTime;

    //イエール先プレイヤーたち
    private List<DTFGridItemBase.GridItemParam> _dataList = new List<DTFGridItemBase.GridItemParam>();
    private UIAtlas _atlas;
    private Dictionary<long, PlayerAvatarAnimation> _avatarDictionary;
    private CutieAvatarAnimation _cutieAvatarInstance;

    private DTFGridItemYell _current;
    /// <summary>
    /// Starts at -1, which no ratio in the range 0 to 1 can equal, so the first UpdateYellBattle
    /// always sets the disc angle.
    /// </summary>
    private float _currentDomain = -1f;

    /// <summary>
    /// Indexed by the stamina icon number from SpriteNameUtil, and the same index picks the active
    /// yell effect. With five entries, the index must be 0 to 4.
    /// </summary>
    private PlayerAvatarAnimation.AnimationName[] selectAnimationNames = new PlayerAvatarAnimation.AnimationName[]{
        PlayerAvatarAnimation.AnimationName.Faint,
        PlayerAvatarAnimation.AnimationName.Faint,
        PlayerAvatarAnimation.AnimationName.Exhausted,
        PlayerAvatarAnimation.AnimationName.Tired,
        PlayerAvatarAnimation.AnimationName.Stand,
    };
    /// <summary>
    /// True when the selected teammate's batting order equals the current top batter order; while
    /// it is true, Update makes the labels flicker.
    /// </summary>
    private bool _isTopBatter;
    // 認識用
    private GameState.GameDetailData _currentGame;
    //----
    //プロパティ
    public DTFGridPager gridPager
    {
        // The flag is read on every access, so each caller gets the pager that Awake activated
        // only as long as the flag keeps the value it had then.
        get
        {
            // 負傷者アイコンの設定されたGrid表示可否判定
            var isDisplayInfirmaryIcon =
                ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);

            if (isDisplayInfirmaryIcon)
            {
                return _gridPagerInfirmaryIcon;
            }
            else
            {
                return _gridPager;
            }
        }
    }
    //----
    // Awake
    public override void Awake()
    {
        base.Awake();
        // The yell and its background animations, and each battle root's voices large and small, as the scene file filled them.
        _yellAnimationPrefab.SetAnimationPrefab(Resources.Load<YellAnimation>("YellAnimation"));
        _yellBackgroundAnimationPrefab.SetAnimationPrefab(Resources.Load<YellBackgroundAnimation>("YellBackgroundAnimation"));
        // Each pager shows four teammates a page, as the scene file filled it.
        foreach (DTFGridPager pager in new[] { _gridPager, _gridPagerInfirmaryIcon }) pager.Held(4, Resources.Load<DTFGridItemYell>("DTFGridItemYell"));
        // as the scene file wired (a button message: the button's own onClicked is cleared each time the view hides)
        WireTaps(new GameObject[] { _sendYellButton.gameObject, _yellBattleButton.gameObject, _deselectCollider }, new string[] { "OnClickSendYell", "OnClickYellBattleButton", "OnTapDeselectItem" });
        WireTaps("OnClickCancel");
        // Both yell battle roots start hidden until the battle button opens one, as the scene file held them.
        _yellBattleRootOld.SetActive(false); _yellBattleRootNew.SetActive(false);
        // Each voice's sizeL and sizeS are replaced with new empty children of this view;
        // UpdateYellBattle then toggles those children.
        foreach (_yellBattleVoice voice in new[] { _myTeamVoice, _enemyVoice, _myTeamVoiceNew, _enemyVoiceNew }) { voice.sizeL = NGUITools.AddChild<Transform>(gameObject).gameObject; voice.sizeS = NGUITools.AddChild<Transform>(gameObject).gameObject; }

        //----
        //2つのGridPagerを非表示にし、使用する方のみ表示する
        _gridPager.gameObject.SetActive(false);
        _gridPagerInfirmaryIcon.gameObject.SetActive(false);
        gridPager.gameObject.SetActive(true);
        //----

        // 合戦ボタン
        _currentGame = GameService.New().GetSelectedGameDetail();
        _yellBattleButton.UpdateLabelSprite(GetYellBattleButtonSpriteName());
        // The battle button stays hidden during the in-game tutorial.
        _yellBattleButton.gameObject.SetActive(!MyUserData.Instance.IsInGameTutorial());
    }

    // 初期化
    public override void Init()
    {
        base.Init();

        //選手グリッドを表示させとかないと、まっ白になった時にアイテム表示が出来ない
        gridPager.gameObject.SetActive(true);
    }

    private void Update()
    {
        // ポインタが選択されたら
        if (_current != null && _isTopBatter)
        {
            // Counts down in real seconds. When the count drops below zero, the position and
            // flicker labels swap visibility and the timer resets, so with flickerTime 1 they
            // alternate once a second. OnClickItem starts them in opposite states, so exactly one
            // of them is visible at a time.
            _timer -= Time.deltaTime;
            if (_timer < 0f)
            {
                _position.gameObject.SetActive(!_position.gameObject.activeSelf);
                _flicker.gameObject.SetActive(!_flicker.gameObject.activeSelf);
                _timer = flickerTime;
            }
        }
        // Runs every frame, whether or not a player is selected, so the battle counts follow
        // _currentGame without a separate refresh call.
        UpdateYellBattle();
    }

    /// <summary>
    /// The dictionary is keyed by player id and must contain the local player and every teammate,
    /// because the lookups below use the indexer and throw KeyNotFoundException for a missing id.
    /// </summary>
    public void SetAvatarSetting(UIAtlas atlas, Dictionary<long, PlayerAvatarAnimation> avatarDictionary)
    {
        _atlas = atlas;
        _avatarDictionary = avatarDictionary;
    }

    public override void Format()
    {
        base.Format();
        // Hides the pager and returns the pooled cutie avatar, so the next SlideIn takes a fresh
        // one from the pool.
        gridPager.gameObject.SetActive(false);

        if (_cutieAvatarInstance != null)
        {
            PoolingManager.Instance.ReleasePoolingObject<CutieAvatarAnimation>(_cutieAvatarInstance);
            _cutieAvatarInstance.Release();
            _cutieAvatarInstance = null;
        }
    }

    public override void Initialize(DTFooter dtFooter)
    {
        base.Initialize(dtFooter);

        // 表示ON/OFFより旧/新ボタン表示を判定して
        // 表示をするものを切り替える
        _yellBattleRoot = ApplicationLogic.IsEnableGameFunction(
            ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha
        ) ? _yellBattleRootNew : _yellBattleRootOld;

        // Clears any selection left from an earlier showing. DeselectItem walks gridPager.items
        // and, if a player was selected, tweens that avatar out.
        DeselectItem();

        _confirmRoot.SetActive(false);
        _staminaSliderRoot.SetActive(false);
    }

    public void InitYellBattle()
    {
        // identityGameInningType is the local side and Reverse() gives the opponent; both old and
        // new name labels are filled so either root shows them.
        var myTeam = _currentGame.GetTeamName(_currentGame.identityGameInningType);
        _myTeamName.text = _myTeamNameNew.text = myTeam;

        var enemyTeam = _currentGame.GetTeamName(_currentGame.identityGameInningType.Reverse());
        _enemyTeamName.text = _enemyTeamNameNew.text = enemyTeam;

        _itemIcon.SetData(_currentGame.yellBattleIncentive);
        // The reward line is a localized format string filled with the incentive's product name;
        // the counts are refreshed right after.
        _rewardLabel.text = string.Format(Localization.instance.Get("game_timeline_yellbattle_reward"), _currentGame.yellBattleIncentive.GetProductName());

        UpdateYellBattle();
    }

    public void UpdateYellBattle()
    {
        if (_currentGame == null) return;

        var identityCount = (float)_currentGame.identityYellCount;
        var enemyCount = (float)_currentGame.enemyYellCount;

        // domain is the local team's share of all yells, left at 0.5 when both counts are zero to
        // avoid dividing by zero. For example, 30 local and 10 enemy yells give 30 / 40 = 0.75.
        var domain = 0.5f;
        if (identityCount + enemyCount > 0)
        {
            domain = identityCount / (identityCount + enemyCount);
        }
        // Above 0.66 the local voice is large and the enemy's small, below 0.33 it is the reverse,
        // and in between both are large. The old and new voices are always set together.
        if (domain > 0.66f)
        {
            _myTeamVoice.sizeL.SetActive(true);
            _myTeamVoice.sizeS.SetActive(false);
            _enemyVoice.sizeL.SetActive(false);
            _enemyVoice.sizeS.SetActive(true);

            _myTeamVoiceNew.sizeL.SetActive(true);
            _myTeamVoiceNew.sizeS.SetActive(false);
            _enemyVoiceNew.sizeL.SetActive(false);
            _enemyVoiceNew.sizeS.SetActive(true);
        }
        else if (domain < 0.33f)
        {
            _myTeamVoice.sizeL.SetActive(false);
            _myTeamVoice.sizeS.SetActive(true);
            _enemyVoice.sizeL.SetActive(true);
            _enemyVoice.sizeS.SetActive(false);

            _myTeamVoiceNew.sizeL.SetActive(false);
            _myTeamVoiceNew.sizeS.SetActive(true);
            _enemyVoiceNew.sizeL.SetActive(true);
            _enemyVoiceNew.sizeS.SetActive(false);
        }
        else
        {
            _myTeamVoice.sizeL.SetActive(true);
            _myTeamVoice.sizeS.SetActive(false);
            _enemyVoice.sizeL.SetActive(true);
            _enemyVoice.sizeS.SetActive(false);

            _myTeamVoiceNew.sizeL.SetActive(true);
            _myTeamVoiceNew.sizeS.SetActive(false);
            _enemyVoiceNew.sizeL.SetActive(true);
            _enemyVoiceNew.sizeS.SetActive(false);
        }

        // Counts are float only for the ratio; casting back to long gives the original whole
        // numbers for display.
        _myTeamYellCount.SetNumber((long)identityCount);
        _enemyTeamYellCount.SetNumber((long)enemyCount);

        _myTeamYellCountNew.SetNumber((long)identityCount);
        _enemyTeamYellCountNew.SetNumber((long)enemyCount);

        if (domain != _currentDomain)
        {
            // Maps the share to an angle from +90 to -90 degrees: share 0 gives 90, share 0.5
            // gives 0, and share 0.75 gives (0.25) * -180 = -45.
            var angle = (domain - .5f) * -180f;
            _yellDisc.transform.localEulerAngles = new Vector3(0f, 0f, angle);
        }

        // 新UIゲージ
        _yellGauge.fillAmount = domain;
    }

    private string GetYellBattleButtonSpriteName()
    {
        // Chooses the button's label sprite from the same ticket flag that Initialize uses to pick
        // the battle root, so the label matches the panel layout.
        bool isNewUIEnabled = ApplicationLogic.IsEnableGameFunction(
            ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha
        );
        string spriteName;

        // 状態に合せて使用するスプライトを決める
        if (isNewUIEnabled)
        {
            spriteName = "btn_use_yell_text";
        }
        else
        {
            spriteName = "game_btn_txt_yell_battle";	/* 「イエール合戦」 */
        }

        return spriteName;
    }

    public void OnClickYellBattleButton()
    {
        // タップ無効領域を無効化
        DeselectItem();

        // Acts as a toggle. Closing restores the flag-dependent label, and opening switches to the
        // close label and calls InitYellBattle, so names, reward and counts are current each time
        // the panel opens.
        if (_yellBattleRoot.activeSelf)
        {
            _yellBattleRoot.SetActive(false);
            _yellBattleButton.UpdateLabelSprite(GetYellBattleButtonSpriteName());
        }
        else
        {
            _yellBattleRoot.SetActive(true);
            _yellBattleButton.UpdateLabelSprite("game_btn_txt_close");
            InitYellBattle();
        }
    }

    public override void SlideIn(DTFooterViewSetupCallback callback)
    {
        // The cutie avatar is created once per showing; Format and SlideOut return it to the pool
        // and set it back to null.
        if (_cutieAvatarInstance == null)
        {
            _cutieAvatarInstance = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();
            CutieAvatarAnimationData data = new CutieAvatarAnimationData(MyUserData.Instance.GetCurrentCutieData());
            _cutieAvatarInstance.gameObject.SetActive(true);
            _cutieAvatarInstance.gameObject.transform.parent = _dtFooter.avatarController.rightRoot.transform;
            _cutieAvatarInstance.gameObject.transform.localScale = _avatarScale;
            _cutieAvatarInstance.gameObject.transform.localPosition = _avatarInsertStartPosition;
            _cutieAvatarInstance.renderQueueAdjuster.targetWidget = _dtFooter.avatarContainer;
            _cutieAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
            _cutieAvatarInstance.SetUp(data, null);
            _cutieAvatarInstance.Play(CutieAvatarAnimation.AnimationName.Stand);
        }
        // Kept hidden even when just created, until the grid setup callback shows it and tweens it
        // in.
        _cutieAvatarInstance.gameObject.SetActive(false);
        _cutieMessage.gameObject.SetActive(false);

        // Both animations are taken from their prefabs once and then reused. In interleague
        // showcase games they are placed at the negation of viewsRoot's local position; otherwise
        // at zero. The cutie message and stamina slider use the same rule.
        if (_yellAnimation == null)
        {
            _yellAnimation = _yellAnimationPrefab.animation as YellAnimation;
            if (_currentGame.isInterleagueShowcase)
            {
                _yellAnimation.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1f;
            }
            else
            {
                _yellAnimation.transform.localPosition = Vector3.zero;
            }
        }
        if (_yellBackgroundAnimation == null)
        {
            _yellBackgroundAnimation = _yellBackgroundAnimationPrefab.animation as YellBackgroundAnimation;
            if (_currentGame.isInterleagueShowcase)
            {
                _yellBackgroundAnimation.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1f;
            }
            else
            {
                _yellBackgroundAnimation.transform.localPosition = Vector3.zero;
            }
        }

        _yellAnimation.gameObject.SetActive(true);
        // The yell balloon stays hidden until CoPlayYellEffect shows it for an actual yell.
        _yellAnimation.yellBalloon.gameObject.SetActive(false);
        _yellBackgroundAnimation.gameObject.SetActive(true);

        var myId = MyUserData.Instance.playerId;

        // The list is built only after the timeline avatars have screened out over 0.25 seconds,
        // and rebuilt from scratch each time, since _dataList is cleared first.
        StartCoroutine(_dtFooter.avatarController.CoScreenOutAvatars(.25f,
        () =>
        {
            _dataList.Clear();
            List<GamePlayerData> identity = _currentGame.GetMember(_currentGame.identityGameInningType);
            foreach (GamePlayerData member in identity)
            {
                // The local player is left out of the targets because their own avatar is shown
                // separately as the one sending the yell.
                if (member.playerId == myId)
                {
                    continue;
                }

                // 自選手以外
                var animation = _avatarDictionary[member.playerId];
                animation.direction = BaseAvatarAnimation.Direction.FrontRight;
                var param = new DTFGridItemYell.DTFGridItemYellParam(_atlas, animation.data, member, OnClickItem);
                _dataList.Add(param);
            }

            _yellCount.text = string.Format(Localization.instance.Get("game_timeline_yell_remain"), _currentGame.remainYellCount);

            // Players with a batting order come first in that order, and players with order 0 or
            // less are treated as 10, so they sort after orders 1 to 9. Ties are ordered by total
            // ability, lowest first. For example, orders 3, 0 and 1 become keys 3, 10 and 1 and
            // sort as 1, 3, 0.
            _dataList.Sort((a, b) =>
            {
                var x = a as DTFGridItemYell.DTFGridItemYellParam;
                var y = b as DTFGridItemYell.DTFGridItemYellParam;
                int xOrder = x.data.orderNumber > 0 ? x.data.orderNumber : 10;
                int yOrder = y.data.orderNumber > 0 ? y.data.orderNumber : 10;
                if (xOrder == yOrder)
                {
                    return (x.data.GetPlayerAbility().GetTotalAllAbilityValue()) - (y.data.GetPlayerAbility().GetTotalAllAbilityValue());
                }
                else
                {
                    return xOrder - yOrder;
                }
            });

            // Once the pager has laid out the items, the base slide-in runs with the caller's
            // callback, and the local avatar and the cutie tween up from below. The cutie's speech
            // balloon pops up only when the cutie's tween completes.
            gridPager.Setup(() => 
                {
                    
                    base.SlideIn(()=> {if (callback != null) { callback();}});
                    
                    var myAnimation = _avatarDictionary[myId];
                    myAnimation.Play(PlayerAvatarAnimation.AnimationName.YellStay);
                    myAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
                        myAnimation.transform.localPosition = _avatarInsertStartPosition;
                        _dtFooter.avatarController.TweenToAvatarSetting(null, true, myAnimation.transform, .2f,
                        _avatarPosition, _avatarScale, EaseType.EaseOutBack, EaseType.EaseInOutCubic);
                    
                    _cutieAvatarInstance.gameObject.SetActive(true);
                    _cutieAvatarInstance.Play(CutieAvatarAnimation.AnimationName.Stand);
                    _dtFooter.avatarController.TweenToAvatarSetting(
                        () =>
                        {
                            // A missing line of dialogue leaves the balloon empty rather than
                            // failing.
                            var serifData = MyUserData.Instance.GetCutieSerifData("game_yell_message", MyUserData.Instance.GetCurrentCutieData().id);
                            if (_currentGame.isInterleagueShowcase)
                            {
                                _cutieMessage.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1;
                            }
                            else
                            {
                                _cutieMessage.transform.localPosition = Vector3.zero;
                            }
                            _cutieMessage.SetUp(serifData != null ? serifData.serif : string.Empty);
                            _cutieMessage.gameObject.SetActive(true);
                            _cutieMessage.PopUp(0.1f);
                        }
                        , false, _cutieAvatarInstance.transform, .2f,
                    _avatarPosition, _avatarScale, EaseType.EaseOutBack, EaseType.EaseInOutCubic);
                }, _dataList, true);
            gridPager.pagerEnable = true;
        }));
    }

    public override void SlideOut(DTFooterViewSetupCallback callback)
    {
        // Hides everything the view owns before the avatars leave; the battle root is closed and
        // its button label reset, so the next showing starts with the panel closed.
        DeselectItem();
        _deselectCollider.gameObject.SetActive(false);

        _yellAnimation.gameObject.SetActive(false);
        _yellBackgroundAnimation.gameObject.SetActive(false);

        _confirmRoot.SetActive(false);
        _staminaSliderRoot.gameObject.SetActive(false);

        _yellBattleRoot.SetActive(false);
        _yellBattleButton.UpdateLabelSprite(GetYellBattleButtonSpriteName());

        if (_cutieAvatarInstance != null)
        {
            _cutieMessage.gameObject.SetActive(false);

            // The cutie tweens down and is released to the pool only when the tween ends. The null
            // check inside covers Format having already released it.
            _dtFooter.avatarController.TweenToAvatarSetting(() =>
            {
                if (_cutieAvatarInstance != null)
                {
                    PoolingManager.Instance.ReleasePoolingObject<CutieAvatarAnimation>(_cutieAvatarInstance);
                    _cutieAvatarInstance.Release();
                    _cutieAvatarInstance = null;
                }
            }, false, _cutieAvatarInstance.transform, .2f,
            _avatarInsertStartPosition, _avatarScale, EaseType.EaseInBack, EaseType.EaseInOutCubic);
        }

        // 現在選ばれている場合は、
        if (_current != null)
        {
            var targetId = _current.yellParam.data.playerId;
            var targetAnimation = _avatarDictionary[targetId];
            _dtFooter.avatarController.TweenToAvatarSetting(() =>
            {
                targetAnimation.ReleaseBoneAnimation();
            }, false, targetAnimation.transform, .2f,
            _avatarInsertStartPosition, _avatarScale, EaseType.EaseInBack, EaseType.EaseInOutCubic);
        }
        // The local avatar here is looked up by MyUserData.Instance.mainPlayer.id. base.SlideOut
        // and the timeline avatar reset run only after this avatar's exit tween completes.
        var identityAnimation = _avatarDictionary[MyUserData.Instance.mainPlayer.id];
        _dtFooter.avatarController.TweenToAvatarSetting(() =>
        {
            var length = _yellAnimation.effect.Count;
            for (int i = 0; i < length; i++)
            {
                if (_yellAnimation.effect[i] != null)
                {
                    _yellAnimation.effect[i].SetActive(false);
                }
            }

            base.SlideOut(callback);
            StartCoroutine(_dtFooter.avatarController.CoResetTimelineAvatarPosition(0f, .25f,
                () => { }, true));
        }, true, identityAnimation.transform, .2f,
            _avatarInsertStartPosition, _avatarScale, EaseType.EaseInBack, EaseType.EaseInOutCubic);
    }

    public void OnTapDeselectItem()
    {
        // Used as the tap handler for the deselect collider; the collider is active only while a
        // player is selected.
        _confirmRoot.SetActive(false);
        DeselectItem();
    }

    /// <summary>
    /// duration applies only to the exit tween of the selected avatar; the rest of the reset
    /// happens at once.
    /// </summary>
    public void DeselectItem(float duration = 0.2f)
    {
        _deselectCollider.gameObject.SetActive(false);
        // Re-enables every grid item, undoing OnClickItem's rule that only the selected item is
        // enabled.
        foreach (DTFGridItemYell item in gridPager.items)
        {
            item.IsEnabled = true;
        }
        // 現在選ばれている場合は、
        if (_current != null)
        {
            // The avatar is captured into a local, so the bone-animation release in the tween
            // callback still reaches it after _current is cleared below.
            var targetId = _current.yellParam.data.playerId;
            var targetAnimation = _avatarDictionary[targetId];
            _dtFooter.avatarController.TweenToAvatarSetting(() =>
            {
                targetAnimation.ReleaseBoneAnimation();
            }, false, targetAnimation.transform, duration,
            _avatarInsertStartPosition, _avatarScale, EaseType.EaseInBack, EaseType.EaseInOutCubic);
        }
        _confirmRoot.SetActive(false);
        _staminaSliderRoot.gameObject.SetActive(false);
        _current = null;

        _isTopBatter = false;
        // Paging is locked while a player is selected and unlocked here.
        gridPager.pagerEnable = true;

        if (_yellAnimation != null)
        {
            var length = _yellAnimation.effect.Count;
            for (int i = 0; i < length; i++)
            {
                if (_yellAnimation.effect[i] != null)
                {
                    _yellAnimation.effect[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 選手を選んだ
    /// </summary>
    /// <param name="item"></param>
    public void OnClickItem(DTFGridItemBase item)
    {
        // Tapping the selected item again does nothing. Otherwise the previous selection is
        // cleared first, so its avatar leaves before the new one enters.
        var gridItemYell = (DTFGridItemYell)item;
        if (_current == gridItemYell)
        {
            return;
        }

        if (_current != null)
        {
            DeselectItem();
        }

        _current = gridItemYell;

        if (_current != null)
        {
            _deselectCollider.gameObject.SetActive(true);
            // The cutie tweens out and its bone animation is released to make room for the
            // selected teammate's avatar.
            if (_cutieAvatarInstance != null)
            {
                _cutieMessage.gameObject.SetActive(false);
                _dtFooter.avatarController.TweenToAvatarSetting(() =>
                {
                    if (_cutieAvatarInstance != null)
                    {
                        _cutieAvatarInstance.ReleaseBoneAnimation();
                    }
                }, false, _cutieAvatarInstance.transform, .2f,
                _avatarInsertStartPosition, _avatarScale, EaseType.EaseOutBack, EaseType.EaseInOutCubic);
            }

            foreach (DTFGridItemYell gridItem in gridPager.items)
            {
                // Only the tapped item stays enabled, so other items can't be selected until the
                // selection is cleared.
                gridItem.IsEnabled = (gridItem == item);
            }

            if (_currentGame.isInterleagueShowcase)
            {
                _staminaSliderRoot.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1F;
            }
            else
            {
                _staminaSliderRoot.transform.localPosition = Vector3.zero;
            }

            _staminaSliderRoot.gameObject.SetActive(true);
            // The icon number from the current stamina chooses both the avatar pose and the single
            // active effect below.
            var staminaIconNumber = SpriteNameUtil.GetStaminaIconNumber(_current.yellParam.data.stamina);
            _staminaSlider.SetStamina(_current.yellParam.data.stamina, _current.yellParam.data.maxStamina, 0);
            _confirmRoot.SetActive(true);
            SetConfirmPosition(_current);

            // Sending needs at least one remaining yell; the tutorial block further down can force
            // the button on.
            _sendYellButton.IsEnabled = _currentGame.remainYellCount > 0;
            if (_current.yellParam.data.defencePosition.InGame())
            {
                // A player holding a defensive position gets a label built from batting order and
                // position name; anyone else gets the fixed waiting text.
                _positionLabel.text = _current.yellParam.data.orderNumber + "棒" + _current.yellParam.data.defencePosition.GetPositionName() + "出場中！";
            }
            else
            {
                _positionLabel.text = "在板凳等待中！";
            }

            // Compares with the local side's top batter order to decide between the static
            // position label and the flickering one.
            int order = _currentGame.GetTopBatterOrder(_currentGame.identityGameInningType);
            _isTopBatter = (order == _current.yellParam.data.orderNumber);
            _position.gameObject.SetActive(!_isTopBatter);
            _flicker.gameObject.SetActive(_isTopBatter);

            gridPager.pagerEnable = false;

            var id = _current.yellParam.data.playerId;
            var animation = _avatarDictionary[id];
            // The avatar is snapped to the start point below the panel and then tweened up, so
            // each selection plays the same entrance.
            animation.transform.localPosition = _avatarInsertStartPosition;
            animation.direction = BaseAvatarAnimation.Direction.FrontRight;
            animation.transform.localScale = _avatarScale;
            _dtFooter.avatarController.TweenToAvatarSetting(null, false, animation.transform, .2f,
            _avatarPosition, _avatarScale, EaseType.EaseOutBack, EaseType.EaseInOutCubic);
            animation.Play(selectAnimationNames[staminaIconNumber]);

            // Exactly one effect slot, the one matching the stamina icon number, is activated;
            // null slots are skipped.
            var length = _yellAnimation.effect.Count;
            for (int i = 0; i < length; i++)
            {
                if (_yellAnimation.effect[i] != null)
                {
                    _yellAnimation.effect[i].SetActive(i == staminaIconNumber);
                }
            }

            #region Tutorial
            // In the first-game tutorial, before the yell step is done, the send button is enabled
            // and spotlighted regardless of the remaining count.
            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
            {
                var tutorialState = TutorialService.New().GetFirstTutorialState();
                if (tutorialState.sendYell == false)
                {
                    _sendYellButton.IsEnabled = true;
                    _dtFooter.TurnoffSpotlight(() =>
                        {
                            _dtFooter.SpotlightTarget(TutorialManager.TagName.TutorialGameYellYes,
                            _sendYellButton.transform);
                        });
                }
            }
            #endregion
        }
    }

    private void SetConfirmPosition(DTFGridItemYell yell)
    {
        // Copies the item's world position, then moves the balloon 85 units up in local space. The
        // child is shifted against the horizontal offset: a local x of 200 puts the child at -80.
        _confirmRoot.transform.position = yell.gameObject.transform.position;
        Vector3 pos = _confirmRoot.transform.localPosition;
        _confirmRoot.transform.localPosition = pos + new Vector3(0f, 85f, 0f);
        _confirmChild.transform.localPosition = new Vector3(pos.x * -0.4f, 0f, 0f);
    }

    public void OnClickSendYell()
    {
        _confirmRoot.SetActive(false);
        // The tutorial path never calls the game server. The first time, it records the GameYell
        // checkpoint before sending; on later calls it sends directly.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
            // シールドをクリア
            ShieldManager.Instance.DisplayClearShield(null);

            var tutorialState = TutorialService.New().GetFirstTutorialState();
            if (tutorialState.sendYell == false)
            {
                _dtFooter.TurnoffSpotlight(() =>
                {
                    TutorialService.New().PassCheckPointUser(
                        TutorialService.CheckPoint.GameYell,
                        () => { TutorialSendYell(); },
                        (metadata) => { SystemMessageManager.Instance.HandleError(metadata); }
                        );
                });
            }
            else
            {
                TutorialSendYell();
            }
        }
        else
        {
            _deselectCollider.gameObject.SetActive(false);
            var dtRoot = _dtFooter.dtRoot;
            // Pauses the count timer and resets the polling timer before waiting for the timeline
            // to finish updating, so apiLastGetSeqNumber is current when the request is built.
            dtRoot.isCountTimer = false;
            GameState state = GameService.New().GetState();
            dtRoot.pollingTimer = state.pollingTimeInterval;
            StartCoroutine(dtRoot.WaitTimelineUpdating(() =>
            {
                // The selection can be cleared while waiting; in that case nothing is sent.
                if (_current == null)
                {
                    return;
                }
                // シールドをクリア
                ShieldManager.Instance.DisplayClearShield(null);
                // The request carries the target player, the last timeline sequence number seen,
                // the game and the next inning.
                GameService.New().Yell(_current.yellParam.data.playerId, dtRoot.apiLastGetSeqNumber, _currentGame.gameId, _currentGame.nextInning,
                (content) =>
                {
                    // 残りイエール数を更新
                    _yellCount.text = string.Format(Localization.instance.Get("game_timeline_yell_remain"), content.remainYellCount);

                    // 選択した選手のスタミナ等を更新
                    if (_current != null)
                    {
                        // 選手データを更新
                        _current.yellParam.data.player.Merge(content.targetPlayer);
                    }

                    // The newly arrived timeline items are queued first, and the effect coroutine
                    // then gets the remaining entries to place itself.
                    dtRoot.AddNewlyArrivedTimelineTasks(content.yellSeqNumber, (remainTimeline) => {StartCoroutine(CoPlayYellEffect(remainTimeline, content));});
                    
                },
                (meta) =>
                {
                    // スタミナが満タンの選手が存在する場合は対象選手を除外して表示を再更新する
                    if (meta.error != null && meta.error.actionType == ErrorData.ActionType.DialogAlert)
                    {
                        dtRoot.pollingTimer = 0f;
                        Debug.LogError("yell error! id:" + meta.error.errorId);
                        // A stamina-max error while the local copy still shows stamina below max
                        // means the local data is out of date. The player is marked at max
                        // stamina, deselected, and the grid is rebuilt behind a shield and loading
                        // indicator.
                        if (meta.error.errorId == ErrorData.ErrorId.GameYellTargetStaminaMax && _current.yellParam.data.stamina < _current.yellParam.data.maxStamina)
                        {
                            foreach (DTFGridItemYell yell in gridPager.items)
                            {
                                if (yell.playerId == _current.playerId)
                                {
                                    _current.yellParam.data.SetStaminaMax();
                                    DeselectItem();
                                    // シールドを表示
                                    ShieldManager.Instance.DisplayClearShield(null);
                                    // グリッドを再表示
                                    LoadingManager.Instance.DisplayLoading();
                                    UpdateGridContent(() => {LoadingManager.Instance.HideLoading();
                                                             ShieldManager.Instance.HideClearShield(null);});

                                    break;
                                }
                            }
                        }
                    }
                    // Every error path turns the count timer back on, hides the shield, shows the
                    // error and reactivates the deselect collider, which was turned off before
                    // sending.
                    dtRoot.isCountTimer = true;
                    // シールドを非表示
                    ShieldManager.Instance.HideClearShield(null);
                    SystemMessageManager.Instance.HandleError(meta);
                    _deselectCollider.gameObject.SetActive(true);
                });
            }));
        }
    }

    private void TutorialSendYell()
    {
        // The tutorial service answers in place of the server. Its remaining count is stored in
        // tutorialRemainYellCount and the new timeline is read from playStartInning.
        var data = TutorialService.New().GameYell(_current.yellParam.data.player);
        _currentGame.tutorialRemainYellCount = data.remainYellCount;
        TutorialService.New().GameDTUpdateYell(_current.yellParam.data.player);
        List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline = _currentGame.GetTimelineNewlyArrived(_currentGame.playStartInning);
        _yellCount.text = string.Format(Localization.instance.Get("game_timeline_yell_remain"), data.remainYellCount);
        // 選択した選手のスタミナ等を更新
        if (_current != null)
        {
            // 選手データを更新
            _current.yellParam.data.player.Merge(data.targetPlayer);

        }
        StartCoroutine(CoPlayYellEffect(newlyArrivedTimeline, data));
    }

    /// <summary>
    /// イエールに反応があった時の処理を実行する
    /// </summary>
    public IEnumerator CoPlayYellEffect(
        List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline,
        GameYellResponse content)
    {
        // Reads the selected game from state again instead of using _currentGame; the final
        // remaining-count check below uses this copy.
        GameState state = GameService.New().GetState();
        GameState.GameDetailData currentGame = state.selectedGame;
        var myId = MyUserData.Instance.playerId;
        var animationA = _avatarDictionary[myId];
        animationA.direction = BaseAvatarAnimation.Direction.FrontRight;
        var targetId = content.targetPlayer.id;
        var animationB = _avatarDictionary[targetId];
        animationB.direction = BaseAvatarAnimation.Direction.FrontRight;
        var player = currentGame.GetGamePlayerData(targetId);
        // The shown amount is after minus before stamina, prefixed with + unless negative. For
        // example, 40 to 55 shows +15, no change shows +0, and a drop of 5 shows -5.
        var recover = content.afterStamina - content.beforeStamina;
        _yellAnimation.staminaRecoverPoint.text = recover < 0 ? recover.ToString() : ("+" + recover.ToString());
        _yellAnimation.playerAvatar = animationA;
        _yellAnimation.targetAvatar = animationB;
        _yellAnimation.label.text = player.name + "\n" + "加油！";
        _yellAnimation.gameObject.SetActive(true);
        _yellBackgroundAnimation.gameObject.SetActive(true);
        var isPlaying = true;
        _yellAnimation.yellBalloon.gameObject.SetActive(true);
        var length = _yellAnimation.effect.Count;

        _yellAnimation.SetUp();
        _yellAnimation.SetRenderTarget(_yellEffectTargetWidgetFront, _yellEffectTargetWidgetBack);
        _yellBackgroundAnimation.SetUp();
        // The cut-in and the background animation run at the same time; the loop yields a frame at
        // a time until both completion callbacks have fired.
        bool isBackgroundPlaying = true;
        _yellBackgroundAnimation.Play(() =>
        {
            isBackgroundPlaying = false;
        });

        _yellAnimation.PlayAnimation(() =>
        {
            isPlaying = false;
        });
        while (isPlaying || isBackgroundPlaying) yield return 0;

        // Only the entry whose sequence number matches the yell is inserted here, and the
        // coroutine waits for it; the rest are queued later.
        if (newlyArrivedTimeline.Count > 0)
        {
            foreach (var param in newlyArrivedTimeline)
            {
                if (param.seqNumber == content.yellSeqNumber)
                {
                    isPlaying = true;
                    // 積んだら
                    DTListController.TimelineCallback cb = null;
                    // cb is declared null first so the lambda can remove itself from
                    // timelineComplete, which makes it respond to only one completion.
                    cb = (() =>
                      {
                          _dtFooter.listController.timelineComplete -= cb;
                          isPlaying = false;
                      });
                    _dtFooter.listController.timelineComplete += cb;
                    // Waits one frame after subscribing before adding the task; the timeline entry
                    // is added with no delay.
                    yield return 0;
                    // チャレンジ時間値の仕込み無し
                    _dtFooter.listController.AddTimelineTask(param, 0f, true);
                    while (isPlaying) yield return 0;
                    break;
                }
            }
            TimelineListItem yellTimelineItem = null;
            var timeline = _dtFooter.listController.timeline.items;
            length = _dtFooter.listController.timeline.items.Count;
            // Scans the timeline from the end without breaking, so when several items share the
            // yell's sequence number, the one at the lowest index is kept.
            for (int i = (length - 1); i >= 0; --i)
            {
                var item = (TimelineListItem)timeline[i];
                if (item.param.seqNumber == content.yellSeqNumber)
                {
                    yellTimelineItem = item;
                }
            }
            if (yellTimelineItem != null)
            {
                isPlaying = true;
                // The yell balloon flies to the timeline entry in 0.1 seconds; on arrival it hides
                // and the entry is made fully opaque.
                HOTween.To(_yellAnimation.yellBalloon.transform, 0.1f, new TweenParms()
                .Prop("position", yellTimelineItem.transform.position)
                .Ease(EaseType.EaseOutQuart)
                .OnComplete(() =>
                {
                    _yellAnimation.yellBalloon.gameObject.SetActive(false);
                    yellTimelineItem.SetAlpha(1);
                    isPlaying = false;
                }));
                while (isPlaying) yield return 0;
            }
        }
        else
        {
            Debug.Log("[" + Time.time + "][No Timeline Item]");
        }

        length = _yellAnimation.effect.Count;
        for (int i = 0; i < length; i++)
        {
            if (_yellAnimation.effect[i] != null)
            {
                _yellAnimation.effect[i].SetActive(false);
            }
        }

        // The background stays gray during stamina recovery and the closing cut-in; the
        // UpdateGridContent callback at the end sets it back to white.
        _dtFooter.dtRoot.mainScene.background.color = Color.gray;

        Debug.Log("[" + Time.time + "][CoRecoveryStamina]");
        if (_current != null)
        {
            // The slider animates to the new stamina over one second while the grid item refreshes
            // its own display at once.
            StartCoroutine(_staminaSlider.CoRecoveryStamina(1f, _current.yellParam.data.stamina));
            _current.UpdateParam();
        }
        // The second PlayAnimation call, with false as its second argument, is awaited before the
        // background animation is hidden.
        isPlaying = true;
        //カットインが解除されるやつ
        _yellAnimation.PlayAnimation(() => { isPlaying = false; }, false);
        while (isPlaying) yield return 0;
        _yellBackgroundAnimation.Hide();

        if (_current != null)
        {
            // The post-yell stamina chooses the pose and the single active effect again, so a
            // teammate who recovered shows a livelier pose.
            var iconNumber = SpriteNameUtil.GetStaminaIconNumber(_current.yellParam.data.stamina);
            animationB.Play(selectAnimationNames[iconNumber]);
            for (int i = 0, effectCount = _yellAnimation.effect.Count; i < effectCount; i++)
            {
                if (_yellAnimation.effect[i] != null)
                {
                    _yellAnimation.effect[i].SetActive(i == iconNumber);
                }
            }
        }
        
        // The other new entries are queued with a delay of 1. During the tutorial, a 0.75-second
        // wait comes before each message entry that has no sprite-animation prefix.
        if (newlyArrivedTimeline.Count > 0)
        {
            foreach (var param in newlyArrivedTimeline)
            {
                if (param.seqNumber != content.yellSeqNumber)
                {
                    if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame) && param.actionParam is TimelineListItem.MessageActionParam
                        && string.IsNullOrEmpty(((TimelineListItem.MessageActionParam)param.actionParam).spriteAnimNamePrefix))
                    {
                        yield return new WaitForSeconds(0.75F);
                    }

                    _dtFooter.listController.AddTimelineTask(param, 1f, true);
                }
            }
        }

        // UpdateItems copies the new player data into the grid and rebuilds it if the number of
        // shown entries changed.
        UpdateItems();

        // The tutorial always ends with no selection. Otherwise the selection is kept only while
        // yells remain and stamina is below max: 80 of 100 stamina with 2 yells left keeps the
        // confirm balloon, while 100 of 100 deselects.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
            DeselectItem();
        }
        else if (_current != null && currentGame.remainYellCount > 0)
        {
            _confirmRoot.SetActive(_current.yellParam.data.stamina < _current.yellParam.data.maxStamina);
            if (_current.yellParam.data.stamina >= _current.yellParam.data.maxStamina)
            {
                DeselectItem();
            }
            else
            {
                _deselectCollider.gameObject.SetActive(true);
            }
        }
        else
        {
            DeselectItem();
        }

        // 更新
        UpdateGridContent(() =>
        {
            ShieldManager.Instance.HideClearShield(null);
            _dtFooter.dtRoot.mainScene.background.color = Color.white;
            #region Tutorial

            // On the first tutorial yell, the spotlight is cleared and a three-line talk opens
            // behind a window shield. Its close callback sets tutorialSendYell and spotlights the
            // back button. Outside the tutorial, the count timer paused in OnClickSendYell is
            // turned back on here.
            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
            {
                var tutorialState = TutorialService.New().GetFirstTutorialState();
                if (tutorialState.sendYell == false)
                {
                    _dtFooter.TurnoffSpotlight();

                    // 割り込み時はウィンドウシールドを出す
                    ShieldManager.Instance.DisplayWindowShield(null);

                    var maker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);
                    maker.NewStoryData();
                    maker.AddSerif(Localization.instance.Get("tut_serif_game_phase_three_yell_after_1"), CharacterExpression.Normal);
                    maker.AddSerif(Localization.instance.Get("tut_serif_game_phase_three_yell_after_2"), CharacterExpression.Normal);
                    maker.AddSerif(Localization.instance.Get("tut_serif_game_phase_three_yell_after_3"), CharacterExpression.Normal);
                    var story = maker.GetStoryData();
                    TalkBase.TalkCompleteDelegate callback = () =>
                    {
                        // ウィンドウシールド解除
                        ShieldManager.Instance.HideWindowShield(null);

                        // イエールポイントを消費した事をDTに教える
                        _dtFooter.tutorialSendYell = true;
                        _dtFooter.dtRoot.SpotlightTarget(TutorialManager.TagName.TutorialGameBack,
                        _dtFooter.dtRoot.backButton.transform);
                    };

                    var param = new Button.ButtonParamsForLabelText(
                        Localization.instance.Get("tut_button_first_game_yell_after"),
                        null, null, SeId.Button, false);
                    TalkLargeScene.Open(story, callback, null, TalkSceneBase.CloseType.Auto, true, param);
                }
            }
            else { _dtFooter.dtRoot.isCountTimer = true; }
            #endregion
        });

    }

    private void UpdateGridContent(Action callback)
    {
        // Remembers the selected player by id, with -1 when none, because refreshing the pager can
        // hand back different item objects.
        var currentPlayerId = _current != null ? _current.playerId : -1;
        gridPager.UpdateContent(false, DTFGridItemBase.SlideDirection.Left, () =>
        {
            // 更新後にアイテムを探して
            if (0 < currentPlayerId)
            {
                foreach (DTFGridItemYell item in gridPager.items)
                {
                    if (item.playerId == currentPlayerId)
                    {
                        // 現在の参照とは違う場合のみ更新。
                        if (_current != item)
                        {
                            _current = item;
                            SetConfirmPosition(_current);

                            foreach (DTFGridItemYell currentItem in gridPager.items)
                            {
                                currentItem.IsEnabled = (currentItem == _current);
                            }
                        }

                        break;
                    }
                }
            }

            if (callback != null)
            {
                callback();
            }
        });
    }

    public void UpdateItems()
    {
        // Without a data list there is nothing to compare, so neither the items nor the grid are
        // touched.
        if (gridPager.allDataList == null)
        {
            return;
        }

        var originalCount = 0;
        var newCount = 0;

        // Counts the entries that pass IsShow before and after replacing each entry's data with
        // the current game's copy. For example, 8 before and 7 after triggers a grid rebuild,
        // while 8 and 8 only refresh items in place.
        foreach (var param in gridPager.allDataList)
        {
            if (param == null)
            {
                continue;
            }

            var data = (DTFGridItemYell.DTFGridItemYellParam)param;
            if ((data != null) && (data.data != null))
            {
                if (data.IsShow())
                {
                    originalCount++;
                }

                GamePlayerData yellParam = _currentGame.GetGamePlayerData(data.data.playerId);
                data.data = yellParam;

                if (data.IsShow())
                {
                    newCount++;
                }
            }
        }

        // Visible items refresh from their updated data. A selected player who has reached max
        // stamina is deselected, since no further yell can help them.
        foreach (var item in gridPager.items)
        {
            var data = item as DTFGridItemYell;
            // データを上書き
            if ((data != null) && (data.yellParam != null) && (data.yellParam.data != null))
            {
                data.UpdateParam();

                if ((_current == data) && (data.yellParam.data.stamina >= data.yellParam.data.maxStamina))
                {
                    DeselectItem();
                }
            }
        }

        #region Tutorial
        // In the tutorial the grid is never rebuilt here; CoPlayYellEffect refreshes it itself.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.FirstTimeGame))
        {
            return;
        }
        #endregion

        // 合戦中のグリッドをリフレッシュ
        // グリッド数に変更があった時のみ、
        // 再生成する
        if (originalCount != newCount)
        {
            // シールドを表示
            ShieldManager.Instance.DisplayClearShield(null);

            // グリッドを再表示
            LoadingManager.Instance.DisplayLoading();
            UpdateGridContent(() => {LoadingManager.Instance.HideLoading();
                                     ShieldManager.Instance.HideClearShield(null);});

        }
    }

    public void OnClickCancel()
    {
        // Same reset as OnTapDeselectItem: hides the confirm balloon and clears the selection.
        _confirmRoot.SetActive(false);
        DeselectItem();
    }
}
