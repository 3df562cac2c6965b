/*
 * Drives the meteor stage's on-screen UI. Setup takes the current state from MeteorLogic and fills
 * in points, coins, ball count, ability, the user and team fever gauges, boss hit points and side
 * positions. Update then runs every frame, except during a scene change, to close the cover after
 * a timeout and to refresh buttons, gauges, the cheer timer and the friend count from that state.
 * The back-side cover toggles on tap, and PlaySide queues a side-item animation that waits until
 * that UI is active and isPlayableSide is false.
 */
using Holoville.HOTween;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using System;
using System.Collections;
using UnityEngine;

public class MeteorUIController : EventStageUIController, IMeteorSubController
{
    /// <summary>
    /// Null until Setup or IsActiveEvent reads it from MeteorLogic.GetState; while it is null,
    /// UpdateUI does nothing.
    /// </summary>
    MeteorState _state;

    [SerializeField] TeamEventFeverGaugeUI _teamEventFeverGauge;
    [SerializeField] UserEventFeverGaugeUI _userEventFeverGauge;

    [SerializeField] UILabel _friendNum;

    [SerializeField] MeteorAmountUI _ballCountUI;

    [SerializeField] SlideInOutObject _coverSlide;

    [SerializeField] MeteorBpAndRewardUI _bp;

    [SerializeField] MeteorPointUI _coin;

    [SerializeField] MeteorAbilityUI _ability;

    [SerializeField] MeteorItemUI _item;

    [SerializeField] MeteorSideItems _sideItems;

    [SerializeField] MeteorBonusBalloon _bonusBalloon;

    [SerializeField] RemainingTimeViewer _uniqueCheerTime;
    [SerializeField] AssetBundleSprite _uniqueCheerBackground;

    TeamEventCheerDetailData _uniqueCheerData;

    [SerializeField] GameObject _uiRoot;
    [SerializeField] GameObject _teeUIRoot;
    [SerializeField] GameObject _shotUiRoot;
    [SerializeField] SwapablePositionUI[] _swapablePositionUIs;

    [SerializeField] MeteorHitPointGauge _bossHitPoint;

    [SerializeField] GameObject _purchaseBallButton;
    [SerializeField] GameObject _bpCardButton;
    [SerializeField] GameObject _chanceButton;
    [SerializeField] GameObject _eventOverText;

    public UserEventFeverGaugeUI userEventFeverGauge { get { return _userEventFeverGauge; } }

    public MeteorBonusBalloon bonusBalloon { get { return _bonusBalloon; } }

    /// <summary>
    /// Only OnTapCover sets _isLockCover, and while it is set the timer cannot close the cover;
    /// _coveredTime counts seconds since the last ShowCover.
    /// </summary>
    bool _isLockCover;
    bool _isCovered;
    float _coveredTime;

    public bool isPlayableSide { get; set; }

    public MeteorAmountUI ballCount { get { return _ballCountUI; } }

    public MeteorBpAndRewardUI bp { get { return _bp; } }

    public MeteorPointUI coin { get { return _coin; } }

    public MeteorAbilityUI ability { get { return _ability; } }

    public MeteorItemUI item { get { return _item; } }

    public MeteorSideItems sideItems { get { return _sideItems; } }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: a tap on the cover opens or closes it
        WireTaps(new GameObject[] { _coverSlide.gameObject }, new string[] { "OnTapCover" });
    }

    public override EventStageState GetState()
    {
        return _state;
    }

    /// <summary>
    /// While the scene manager reports a change in progress, the whole frame is skipped, so the
    /// cover timer pauses too.
    /// </summary>
    public void Update()
    {
        if (Beltelio.Singleton<SceneManager>.Instance.isChanging)
        {
            return;
        }

        if (_isCovered)
        {
            _coveredTime += Time.deltaTime;
            // With the lock off, a cover shown for more than CoverAutoCloseTime (3 at TimeScale 1)
            // closes by itself; a cover opened by tap stays until it is tapped again.
            if (!_isLockCover && _coveredTime > MeteorConst.CoverAutoCloseTime)
            {
                HideCover();
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Refreshes _state as a side effect. Returns true when no state exists, and false when the
    /// event data is missing or its term is absent or not Open.
    /// </summary>
    bool IsActiveEvent()
    {
        var isActive = true;

        this._state = MeteorLogic.GetState();

        if (this._state != null)
        {
            var eventData = this._state.GetEventData();

            if (eventData != null)
            {
                if (eventData.term == null || eventData.term.termType != EventTermLargeData.TermType.Open)
                {
                    isActive = false;
                }
            }
            else
            {
                isActive = false;
            }
        }

        return isActive;
    }

    void UpdateUI()
    {
        if (_state != null &&
            _state.meteorInfo != null &&
            _state.meteorInfo.meteorInitialConsts != null)
        {
            var isActive = IsActiveEvent();

            // The purchase, BP card and chance buttons show only while the event is open;
            // otherwise the event-over text shows in their place.
            _purchaseBallButton.SetActive(isActive);
            _bpCardButton.SetActive(isActive);
            _chanceButton.SetActive(isActive);
            _eventOverText.SetActive(!isActive);


            var meteorInfo = _state.meteorInfo;

            if (meteorInfo.userEventFeverPoint != null)
            {
                // Before fever starts, the gauge shows the fill percent; during an unexpired fever
                // it shows the fraction of fever time left. Once the fever expires, neither branch
                // runs and the gauge keeps its last value.
                if (!meteorInfo.isStartedFever)
                {
                    float percent = meteorInfo.userEventFeverPoint != null ? meteorInfo.userEventFeverPoint.percent : 0;
                    _userEventFeverGauge.UpdateGauge(percent, true);
                }
                else if (!meteorInfo.userEventFeverPoint.IsExpired())
                {
                    if (_userEventFeverGauge.feverRoot.activeSelf)
                    {
                        _userEventFeverGauge.ShowFeverMax();
                    }

                    var remainTime = meteorInfo.userEventFeverPoint.GetRemainTime();

                    // Example: 30 seconds left of a 60-second fever gives 0.5; a value above 1 or
                    // a negative remaining time is shown as a full gauge.
                    float gauge = (float)remainTime.TotalSeconds / meteorInfo.userEventFeverSecond;
                    if (gauge > 1 || remainTime.TotalSeconds < 0)
                    {
                        gauge = 1;
                    }
                    _userEventFeverGauge.UpdateGauge(gauge, true);
                }

                // The team gauge is refreshed only here, while a user fever point exists; once the
                // team fever expires, the fevered flag is cleared.
                if (_state.teamEventFever != null)
                {
                    _teamEventFeverGauge.UpdateData(_state.teamEventFever);
                    if (_state.teamEventFever.IsExpired())
                    {
                        _state.isTeamEventFevered = false;
                    }
                }
            }

            // The background sprite name is rebuilt each frame from the localized atlas format and
            // the cheer's event id, but the timer is set up only when it switches from hidden to
            // shown.
            _uniqueCheerData = _state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.CardEffectAndBonusMeteorEncount, false);
            if (_uniqueCheerData != null)
            {
                _uniqueCheerBackground.UpdateSpriteName(string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), _uniqueCheerData.eventId), "stage_cheer_background");
                var enable = _uniqueCheerData.IsEnable();
                if (enable && !_uniqueCheerTime.gameObject.activeSelf)
                {
                    _uniqueCheerTime.gameObject.SetActive(true);
                    _uniqueCheerTime.Setup(_uniqueCheerData.expiredAt);
                }
                else if (!enable && _uniqueCheerTime.gameObject.activeSelf)
                {
                    _uniqueCheerTime.gameObject.SetActive(false);
                }
            }
            else
            {
                _uniqueCheerTime.gameObject.SetActive(false);
            }

            _friendNum.text = _state.friendNum.ToString();

            // The balloon is set up on every frame here, as well as once in Setup.
            _bonusBalloon.Setup();

            UpdateChanceAmuletAmount();
            UpdateBPCardAmount();
        }
    }

    /// <summary>
    /// Does nothing when there is no team fever; OnExipire is passed to the gauge as its callback
    /// and clears the fevered flag.
    /// </summary>
    public void DisplayTeamEventFever()
    {
        if (_state.teamEventFever != null)
        {
            _teamEventFeverGauge.UpdateData(_state.teamEventFever);
            _teamEventFeverGauge.FeverMax(OnExipire);
        }
    }

    public void OnExipire()
    {
        _state.isTeamEventFevered = false;
    }

    public override void UpdatePhysical()
    {
        base.UpdatePhysical();

        var scene = Beltelio.Singleton<SceneManager>.Instance.GetActiveScene<MeteorRefillBallWindow>();
        if (scene != null)
        {
            scene.UpdatePhysical();
        }
    }

    public void StartFever(UserEventFeverGaugeUI.OnComplete onComplete)
    {
        _userEventFeverGauge.ShowAnimationFeverMax(onComplete);
    }

    public void EndFever()
    {
        _userEventFeverGauge.HideFeverMax();
    }

    /// <summary>
    /// This is what first loads _state, so it must run before the per-frame refresh can do
    /// anything; it reads meteorInfo without a null check.
    /// </summary>
    public void Setup(MeteorController controller)
    {
        this._state = MeteorLogic.GetState();

        var meteorInfo = _state.meteorInfo;

        //裏UIを初期化してInする
        _coverSlide.SlideOut(true);
        _isCovered = false;

        _bp.SetUp(meteorInfo.GetTotalPoint(EventPointType.BP));
        _coin.SetUp(MyUserData.Instance.coin);

        _ballCountUI.SetUp(meteorInfo.ballCount);

        _ability.SetUp();

        // Here the remaining fraction is passed unclamped; later frames in UpdateUI clamp it to 1.
        if (meteorInfo.isStartedFever)
        {
            var remainTime = meteorInfo.userEventFeverPoint.GetRemainTime();

            float gauge = (float)(remainTime.TotalSeconds / meteorInfo.userEventFeverSecond);
            _userEventFeverGauge.Setup(gauge);
            _userEventFeverGauge.ShowFeverMax();
        }
        else
        {
            float percent = meteorInfo.userEventFeverPoint != null ? meteorInfo.userEventFeverPoint.percent : 0;
            _userEventFeverGauge.Setup(percent);
        }

        if (_state.isTeamEventFevered)
        {
            _teamEventFeverGauge.UpdateData(_state.teamEventFever);
            _teamEventFeverGauge.FeverMax(OnExipire);
        }

        // The boss hit-point gauge is shown only when a user boss record exists.
        if (meteorInfo.boss.userBoss != null)
        {
            ShowBossLife();
        }
        else
        {
            HideBossLife();
        }

        _bonusBalloon.Setup();

        SwapUI();
    }

    public void SwapUI()
    {
        // Each entry goes to the right or left position according to the state flag; null slots in
        // the serialized array are skipped.
        foreach (var ui in _swapablePositionUIs)
        {
            if (ui != null)
            {
                ui.SetPosition(_state.isRightPositionUI);
            }
        }
    }

    public override void UpdateAbilitySelectButtonIcon()
    {
        base.UpdateAbilitySelectButtonIcon();
        _ability.UpdateAbility();
    }

    /// <summary>
    /// Opening by tap sets the lock so the timer will not close the cover; closing by tap clears
    /// the lock.
    /// </summary>
    public void OnTapCover()
    {
        if (_isCovered)
        {
            _isLockCover = false;
            HideCover();
        }
        else
        {
            _isLockCover = true;
            ShowCover();
        }
    }

    public void ShowCover(SlideInOutObject.OnComplete onComplete = null)
    {
        // If the cover is already shown, this returns at once: onComplete is not called and the
        // timer is not restarted.
        if (_isCovered) { return; }

        _isCovered = true;
        _coveredTime = 0;
        _coverSlide.SlideIn(false, onComplete);
    }

    public void HideCover(SlideInOutObject.OnComplete onComplete = null)
    {
        // If the cover is not shown, this returns without calling onComplete; _coveredTime is left
        // as is, and ShowCover resets it.
        if (!_isCovered) { return; }

        _isCovered = false;
        _coverSlide.SlideOut(false, onComplete);
    }

    /// <summary>
    /// Switches the three UI roots together; the cover and the boss gauge are not touched.
    /// </summary>
    public void Show()
    {
        _uiRoot.SetActive(true);
        _teeUIRoot.SetActive(true);
        _shotUiRoot.SetActive(true);
    }

    public void Hide()
    {
        _uiRoot.SetActive(false);
        _teeUIRoot.SetActive(false);
        _shotUiRoot.SetActive(false);
    }

    public void ShowBossLife()
    {
        _bossHitPoint.gameObject.SetActive(true);
        _bossHitPoint.Setup();
    }

    /// <summary>
    /// Adds the negated damage over 0.2 seconds (a CriticalDamage of 3 becomes -3); the returned
    /// tweener lets the caller wait on it.
    /// </summary>
    public Tweener BossDamage(int damage)
    {
        return _bossHitPoint.Add(-damage, 0.2f);
    }

    public void HideBossLife()
    {
        _bossHitPoint.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the started coroutine so a caller can yield on it until the side items are started.
    /// </summary>
    public Coroutine PlaySide(long beforePoint, long afterPoint, EventUserRankingLargeData beforeUserRanking, EventUserRankingLargeData afterUserRanking, EventTeamRankingLargeData beforeTeamRanking, EventTeamRankingLargeData afterTeamRanking, PlayerLargeData beforePlayer, PlayerLargeData afterPlayer)
    {
        return StartCoroutine(CoPlaySide(beforePoint, afterPoint, beforeUserRanking, afterUserRanking, beforeTeamRanking, afterTeamRanking, beforePlayer, afterPlayer));
    }

    private IEnumerator CoPlaySide(long beforePoint, long afterPoint, EventUserRankingLargeData beforeUserRanking, EventUserRankingLargeData afterUserRanking, EventTeamRankingLargeData beforeTeamRanking, EventTeamRankingLargeData afterTeamRanking, PlayerLargeData beforePlayer, PlayerLargeData afterPlayer)
    {
        // Waits frame by frame until the side items are active in the hierarchy, then waits again
        // while isPlayableSide is true; if either never changes, the coroutine keeps waiting.
        while (!_sideItems.gameObject.activeInHierarchy)
        {
            yield return 0;
        }

        while (isPlayableSide)
        {
            yield return 0;
        }

        _sideItems.Play(beforePoint, afterPoint, beforeUserRanking, afterUserRanking, beforeTeamRanking, afterTeamRanking, beforePlayer, afterPlayer);
    }
}
