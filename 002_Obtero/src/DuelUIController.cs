/*
 * Drives the duel stage screen from the DuelState that DuelLogic.GetState returns. Setup must run
 * first: it stores the DuelController and state that most other methods read, fills the header,
 * point counters, cheer, amulet and game-item widgets, and subscribes to the unique cheer expiry.
 * After that, RepeatCheck does the time and stage-state checks, UpdateRemainTime ticks the
 * countdowns, and OnStateUpdated refreshes the widgets after the state changes. Format reverses
 * Setup by unsubscribing and clearing both references, so methods that read _state or _controller
 * afterwards would throw NullReferenceException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Obtero.Models.Data;
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.State;

public class DuelUIController : EventStageUIController
{
    [SerializeField] private SlideInOutObject         _header;
    [SerializeField] private SlideInOutObject         _footer;
    [SerializeField] private GameObject               _middle;
    [SerializeField] private GameObject               _clubroomRoot;
    [SerializeField] private GameObject               _buttonsRoot;
    [SerializeField] private GameObject               _finishMessage;
    [SerializeField] private DuelStartButton          _startButton;
    [SerializeField] private DuelBonusTimeGauge       _bonusTimeGauge;
    [SerializeField] private UILabel                  _headerRoundLabel;
    [SerializeField] private GameObject               _commonHeaderBackground;
    [SerializeField] private GameObject               _feverHeaderBackground;
    [SerializeField] private DuelTournamentTimer      _tournamentTimer;
    [SerializeField] private DuelTeamPointController  _battingPointController;
    [SerializeField] private DuelTeamPointController  _pitchingPointController;
    [SerializeField] private GameObject               _teamChatUnreadRoot;
    /// <summary>
    /// Shown only while the general event cheer viewer is hidden; the cheer paths below switch it
    /// off.
    /// </summary>
    [SerializeField] private GameObject               _uniqueCheerMidashi;
    [SerializeField] private RemainingTimeViewer      _uniqueCheerTimeViewer;
    [SerializeField] private AssetBundleSprite        _uniqueCheerSprite;
    [SerializeField] private AssetBundleSprite        _uniqueCheerBpUp;
    [SerializeField] private AssetBundleSprite        _uniqueClubroomIcon;
    [SerializeField] private AmuletSwitcher _amuletSwitcher;
    [SerializeField] private ItemIcon _selectedGameItemIcon;
    [SerializeField] private GameObject _selectedGameItemExpMax;
    [SerializeField] private GameObject _noSelectedGameItem;

    /// <summary>
    /// Assigned in Setup and cleared in Format; CheckEventEnd and the fever and cheer paths call
    /// into it.
    /// </summary>
    private DuelController _controller;

    private DuelState _state;

    public Transform battingPointTransform
    {
        get { return _battingPointController.transform; }
    }

    public Transform pitchingPointTransform
    {
        get { return _pitchingPointController.transform; }
    }

    /// <summary>
    /// The unique cheer timer starts hidden; CheckUniqueCheerTime is the only place that shows it.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _uniqueCheerTimeViewer.Hide(true);
    }

    public override EventStageState GetState()
    {
        return _state;
    }

    public void Setup(DuelController controller)
    {
        // Assigned before CheckEventEnd, because that may call _controller.EventEnd.
        _controller = controller;
        _state = DuelLogic.GetState();
        int eventId = _state.eventId.Value;
        // Runs before the widgets are filled, so a finished event hides the buttons and middle
        // area first.
        CheckEventEnd();
        _startButton.Setup(_state.needPhysical);
        ShowTeamBoard();
        // The localized format receives the event id as argument 0, so each event resolves its own
        // atlas for the three sprites below.
        string atlasName = string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), eventId);
        _uniqueClubroomIcon.UpdateSpriteName(atlasName, "stage_clubroom_icon");
        _uniqueCheerSprite.UpdateSpriteName(atlasName, "stage_cheer_background");
        _uniqueCheerBpUp.UpdateSpriteName(atlasName, "stage_cheer_bp_up");
        UpdatePhysical();
        UpdateAbilitySelectButtonIcon();
        UpdateChanceAmuletAmount();
        UpdateTeamEventCheer(true);
        UpdateBPCardAmount();
        // No effect and no animation, so the counters show their values directly on first display.
        UpdateTeamBattingPoint(false, false);
        UpdateTeamPitchingPoint(false, false);
        CheckUnreadChat();
        CheckUniqueCheerTime(true);
        UpdateGameNumber();
        SetupAmuletSwitcher();
        SetGameItemIcon();

        // Added here and removed in Format; calling Setup twice without Format would add the
        // handler twice.
        _uniqueCheerTimeViewer.onExpire += OnUniqueCheerExpire;
        // The initial fever display is set directly, without PlayBonusTime or animation, and
        // isShowingBonusFever is kept equal to the header background's state.
        if (_state.IsBonusTimePointMax())
        {
            _bonusTimeGauge.ShowFeverMax();
            _feverHeaderBackground.SetActive(true);
            _state.isShowingBonusFever = true;
        }
        else
        {
            _bonusTimeGauge.HideFeverMax();
            _feverHeaderBackground.SetActive(false);
            _state.isShowingBonusFever = false;
        }

        // A null bonus time point shows an empty gauge.
        float bonusTimePercent = _state.bonusTimePoint != null ? _state.bonusTimePoint.percent : 0;
        _bonusTimeGauge.Setup(bonusTimePercent);
        _tournamentTimer.Setup(_state.previousGameData, _state.nextGameData, _state.npcTeamData.name);
    }

    /// <summary>
    /// A null nextGameData means no game remains. It also runs on every OnStateUpdated, so EventEnd
    /// is called again on each update while nextGameData stays null.
    /// </summary>
    private void CheckEventEnd()
    {
        if (_state.nextGameData == null)
        {
            _buttonsRoot.SetActive(false);
            _middle.SetActive(false);
            _amuletSwitcher.gameObject.SetActive(false);
            _finishMessage.SetActive(true);
            _controller.EventEnd();
        }
    }

    /// <summary>
    /// Checks that depend on time or stage state rather than on a state update; the fever check
    /// returns early unless the stage is idle.
    /// </summary>
    public void RepeatCheck()
    {
        CheckBonusFever();
        CheckUniqueCheerTime();
        UpdatePhysical();
    }

    private void CheckUnreadChat()
    {
        if (_state.hasUnreadTimeline)
        {
            _teamChatUnreadRoot.SetActive(true);
        }
        else
        {
            _teamChatUnreadRoot.SetActive(false);
        }
    }

    /// <summary>
    /// The gauge countdown ticks only while fever is at max and the gauge object is active, and the
    /// tournament timer ticks only while it reports a countdown.
    /// </summary>
    public void UpdateRemainTime()
    {
        if (_bonusTimeGauge.IsFeverMax() && _bonusTimeGauge.gameObject.activeSelf)
        {
            _bonusTimeGauge.UpdateRemainTime();
        }
        if (_tournamentTimer.IsCountDown())
        {
            _tournamentTimer.UpdateRemainingTime();
        }
    }

    /// <summary>
    /// Unlike Setup, the points update with animation (the default) but no effect, and cheer
    /// refreshes without force. The fever gauge moves here, but the show and hide transition is
    /// left to CheckBonusFever.
    /// </summary>
    public void OnStateUpdated()
    {
        CheckEventEnd();
        UpdateTeamEventCheer();
        UpdateChanceAmuletAmount();
        UpdateTeamBattingPoint(false);
        UpdateTeamPitchingPoint(false);
        UpdateTournamentTimer();
        UpdateBonusFever();
        CheckUnreadChat();
        UpdateGameNumber();
        SetupAmuletSwitcher();
        SetGameItemIcon();
    }

    /// <summary>
    /// Once there is no next game the label is deactivated, and nothing here turns it back on.
    /// </summary>
    public void UpdateGameNumber()
    {
        if (_state.nextGameData != null)
        {
            _headerRoundLabel.text = string.Format(Localization.instance.Get("duel_game_tournament_timer_game_index"), _state.nextGameData.gameNumber);
        }
        else
        {
            _headerRoundLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Re-run on every state update with the current flag. The callback writes the switch result
    /// back to _state.IsAmuletEnabled, and a missing event id becomes the key "0".
    /// </summary>
    public void SetupAmuletSwitcher()
    {
        _amuletSwitcher.Initialize(_state.eventId.GetValueOrDefault().ToString(), (useAmulet) => _state.IsAmuletEnabled = useAmulet, _state.IsAmuletEnabled);
    }

    public void ExcuteAmuletSwitch()
    {
        _amuletSwitcher.Switch();
    }

    public bool IsAmuletSwitchOn()
    {
        return _amuletSwitcher.isOn;
    }

    public void UpdateTournamentTimer()
    {
        _tournamentTimer.OnStateUpdated(_state.previousGameData, _state.nextGameData);
    }

    public void UpdateTeamBattingPoint(bool useEffect, bool useAnimation = true)
    {
        // Falls back to Normal decoration when the duel has no team point data.
        TeamEventDuelPointLargeData.PointDecorationType decorationType = _state.duelInfo.teamEventDuelPoint?.battingPointDecorationType ?? TeamEventDuelPointLargeData.PointDecorationType.Normal;
        _battingPointController.UpdateNumber(_state.GetTeamBattingPointForDisplay(), decorationType, useEffect, useAnimation);
    }

    public void UpdateTeamPitchingPoint(bool useEffect, bool useAnimation = true)
    {
        TeamEventDuelPointLargeData.PointDecorationType decorationType = _state.duelInfo.teamEventDuelPoint?.pitchingPointDecorationType ?? TeamEventDuelPointLargeData.PointDecorationType.Normal;
        _pitchingPointController.UpdateNumber(_state.GetTeamPitchingPointForDisplay(), decorationType, useEffect, useAnimation);
    }

    public bool IsEventFinished()
    {
        return _state.nextGameData == null;
    }

    /// <summary>
    /// Reads the state from DuelLogic instead of _state. The multi-selection controller is created
    /// and loaded under the event-id key on first use, then cached on the state, so later opens
    /// reuse the same selection.
    /// </summary>
    public void OpenSelectGameItemWindow(Action onClose = null)
    {
        DuelState state = DuelLogic.GetState();
        var player = state.player;
        var userGameItems = MyUserData.Instance.userGameItems;
        var controller = state.multiSelectionController;
        if (controller == null)
        {
            controller = new PracticeGameItemMultiSelectionController();
            controller.Load(state.eventId.GetValueOrDefault(0).ToString());
            state.multiSelectionController = controller;
        }

        // On close the selection is saved under the same key. The first selected id is looked up
        // in the user's game items, and an empty selection clears selectedGameItem; the icon is
        // refreshed before onClose runs.
        var param = new GameItemSelectWindow.WindowParam(player, userGameItems, null, () => {
            state.multiSelectionController = controller;
            controller.Save(state.eventId.GetValueOrDefault(0).ToString());
            long? itemId = controller.firstItem;
            if (itemId.HasValue)
            {
                state.selectedGameItem = MyUserData.Instance.userGameItems.Find(item => item.id == itemId.GetValueOrDefault() && itemId.HasValue);
            }
            else
            {
                state.selectedGameItem = null;
            }
            SetGameItemIcon();
            onClose?.Invoke();
        }, controller);
        GameItemSelectWindow.Open(param);
    }

    /// <summary>
    /// Coroutine wrapper that yields one frame at a time until the window's close callback sets
    /// isClosed; if the window never closes, the loop never ends.
    /// </summary>
    public IEnumerator CoOpenSelectGameItemWindow(Action onClose = null)
    {
        bool isClosed = false;
        OpenSelectGameItemWindow(() => {
            isClosed = true;
            onClose?.Invoke();
        });
        while (!isClosed)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Exactly one of the item icon and the "no item" marker is active; the max-experience marker
    /// follows the selected item's isMaxExperiencePoint.
    /// </summary>
    private void SetGameItemIcon()
    {
        DuelState state = DuelLogic.GetState();
        if (state.selectedGameItem == null)
        {
            _selectedGameItemIcon.gameObject.SetActive(false);
            _selectedGameItemExpMax.SetActive(false);
            _noSelectedGameItem.SetActive(true);
        }
        else
        {
            _selectedGameItemIcon.gameObject.SetActive(true);
            _selectedGameItemIcon.SetGameItemData(state.selectedGameItem, 1);
            _selectedGameItemExpMax.SetActive(state.selectedGameItem.isMaxExperiencePoint);
            _noSelectedGameItem.SetActive(false);
        }
    }

    /// <summary>
    /// The header background and flag change only in the innermost callback, after the controller's
    /// bonus-time playback and the gauge's max animation have both completed.
    /// </summary>
    private void ShowBonusFever()
    {
        _controller.PlayBonusTime(() => {
            _bonusTimeGauge.ShowFeverMax(() => {
                _feverHeaderBackground.SetActive(true);
                _state.isShowingBonusFever = true;
            });
        });
    }

    /// <summary>
    /// The controller is told at once, but the gauge resets to 0 and the flag clears only after the
    /// hide animation ends.
    /// </summary>
    private void HideBonusFever()
    {
        _controller.BonusTimeEnd();
        _bonusTimeGauge.HideFeverMax(() => {
            _feverHeaderBackground.SetActive(false);
            _bonusTimeGauge.ChangeTo(0f);
            _state.isShowingBonusFever = false;
        });
    }

    /// <summary>
    /// A full gauge whose bonus time has expired shows as empty: percent 1 with IsExpired true
    /// becomes 0. bonusTimePoint cannot be null in that check, because a null point already gives
    /// 0.
    /// </summary>
    public void UpdateBonusFever()
    {
        DuelState state = DuelLogic.GetState();
        float percent = state.bonusTimePoint != null ? state.bonusTimePoint.percent : 0;
        if (percent == 1f && state.bonusTimePoint.IsExpired())
        {
            percent = 0;
        }
        _bonusTimeGauge.UpdateGauge(percent, false, 0.3f);
    }

    /// <summary>
    /// Fever transitions only happen while the stage is idle (None, where DuelController polls this);
    /// the header background's active flag records whether fever is currently shown, and
    /// PlayBonusTime and BonusTimeEnd leave None as they start, so show and hide each fire once per change.
    /// </summary>
    private void CheckBonusFever()
    {
        if (_state.gameState != EventStageState.GameState.None)
        {
            return;
        }

        if (!_state.IsBonusTimePointMax())
        {
            if (_feverHeaderBackground.activeSelf)
            {
                HideBonusFever();
            }
        }
        else
        {
            if (!_feverHeaderBackground.activeSelf)
            {
                ShowBonusFever();
            }
        }
    }

    /// <summary>
    /// force (used by Setup) shows or hides the viewer even while it is shown or tweening.
    /// Otherwise it shows only when hidden and not tweening, and hides only when shown or tweening
    /// toward shown.
    /// </summary>
    private void CheckUniqueCheerTime(bool force = false)
    {
        if (_uniqueCheerTimeViewer == null) return;
        TeamEventCheerLargeData uniqueCheerTime = _state.GetUniqueCheerTime();
        if (uniqueCheerTime != null)
        {
            if (_uniqueCheerMidashi == null || _eventCheerViewer == null || _controller == null) return;
            // The heading is visible only while the general event cheer viewer is inactive.
            _uniqueCheerMidashi.gameObject.SetActive(!_eventCheerViewer.gameObject.activeSelf);
            if (force || (!_uniqueCheerTimeViewer.isShow && !_uniqueCheerTimeViewer.slideInOut.isTweening))
            {
                _uniqueCheerTimeViewer.Setup(uniqueCheerTime.expiredAt);
                _uniqueCheerTimeViewer.Show(force, () =>
                {
                    // Recomputed after the show completes, because a regular cheer may have
                    // appeared during the slide.
                    _uniqueCheerMidashi.SetActive(!_state.HasEventCheer(false));
                    _controller.ShowUniqueCheer(force);
                });
            }
        }
        else
        {
            if (force || (_uniqueCheerTimeViewer.isShow || _uniqueCheerTimeViewer.slideInOut.isTweenShowing))
            {
                // On completion the hide runs OnUniqueCheerExpire, the same handler the viewer's
                // onExpire event triggers.
                _uniqueCheerTimeViewer.Hide(force, OnUniqueCheerExpire);
            }
        }
    }

    /// <summary>
    /// Shared end path for natural expiry and for a hide started by CheckUniqueCheerTime.
    /// </summary>
    private void OnUniqueCheerExpire()
    {
        _uniqueCheerMidashi.SetActive(false);
        _controller.HideUniqueCheer(false);
    }

    /// <summary>
    /// The unique cheer heading is switched off whenever a regular event cheer is executed or
    /// present.
    /// </summary>
    public override void ExcuteTeamEventCheer()
    {
        base.ExcuteTeamEventCheer();
        _uniqueCheerMidashi.SetActive(false);
    }

    public override void UpdateTeamEventCheer(bool force = false)
    {
        base.UpdateTeamEventCheer(force);
        if (_state.HasEventCheer(false))
        {
            _uniqueCheerMidashi.SetActive(false);
        }
    }

    public void CanTapStartButton(bool canTap)
    {
        _startButton.CanTap(canTap);
    }

    /// <summary>
    /// Pauses and resumes both cheer timers together; _eventCheerViewer is inherited from the base
    /// class.
    /// </summary>
    public void Pause()
    {
        _uniqueCheerTimeViewer.Pause();
        _eventCheerViewer.Pause();
    }

    public void Resume()
    {
        _uniqueCheerTimeViewer.Resume();
        _eventCheerViewer.Resume();
    }

    /// <summary>
    /// The content areas hide instantly while the footer and header slide out; onComplete is tied
    /// only to the header's slide.
    /// </summary>
    public void Hide(SlideInOutObject.OnComplete onComplete = null)
    {
        _clubroomRoot.SetActive(false);
        _middle.SetActive(false);
        _tournamentTimer.gameObject.SetActive(false);
        _footer.SlideOut(false);
        _header.SlideOut(false, onComplete);
    }

    /// <summary>
    /// The board, middle and timer reappear after the header finishes sliding in, and then
    /// onComplete is invoked.
    /// </summary>
    public void Show(SlideInOutObject.OnComplete onComplete = null)
    {
        _footer.SlideIn(false);
        _header.SlideIn(false, () =>
        {
            ShowTeamBoard();
            _middle.SetActive(true);
            _tournamentTimer.gameObject.SetActive(true);
            onComplete?.Invoke();
        });
    }

    /// <summary>
    /// _clubroomRoot is active exactly when canViewNpcTeamBoard is true.
    /// </summary>
    private void ShowTeamBoard()
    {
        if (!_state.canViewNpcTeamBoard)
        {
            _clubroomRoot.SetActive(false);
        }
        else
        {
            _clubroomRoot.SetActive(true);
        }
    }
        
    /// <summary>
    /// Runs after the base cleanup and reverses Setup's subscription and references.
    /// </summary>
    public override void Format()
    {
        base.Format();
        _uniqueCheerTimeViewer.onExpire -= OnUniqueCheerExpire;
        _controller = null;
        _state = null;
    }
}
