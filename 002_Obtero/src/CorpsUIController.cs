/*
 * Drives the raid HUD from the shared CorpsState: stamina cost and gauge, ability icon, amulet and
 * card counts, term scores, the team cheer viewer, the boss fever and hunting-time panels, the
 * special meter and a dimming shield. Setup must run first, since it stores the CorpsController
 * that the fever-max sequence calls back into and fills every widget. After that, OnStateUpdated
 * refreshes values, RepeatCheck switches the fever and hunting panels, and UpdateRemainTime ticks
 * their timers. Awake gives the ranking buttons colliders; Setup disables them and Resume enables
 * them.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class CorpsUIController : BaseScript
{
    [SerializeField]
    private NumberImage _needPhysical;

    [SerializeField]
    private UISprite _abilityIcon;

    [SerializeField]
    private NumberImage _chanceAmuletNumber;

    [SerializeField]
    private PhysicalBar _physicGauge;

    [SerializeField]
    private UISprite _stageBackground;

    [SerializeField]
    private CorpsBossFeverGauge _bossFever;

    [SerializeField]
    private CorpsBossHuntingTime _bossHuntingTime;

    [SerializeField]
    private GameObject _feverUI;

    [SerializeField]
    private CorpsTeamSpecialMeter _specialMeter;

    [SerializeField]
    private UISprite _teamScoreTermSprite;
    
    [SerializeField]
    private UISprite _userPointTermSprite;
    
    [SerializeField]
    private NumberImageTweener _teamScoreNumber;
    
    [SerializeField]
    private NumberImageTweener _userPointNumber;

    [SerializeField]
    private UIButtonMessage userRankingButton;
    
    [SerializeField]
    private UIButtonMessage teamRankingButton;
    
    /// <summary>
    /// BPカードイベント表示
    /// </summary>
    public EventCheerViewer eventCheerViewer;
    public Transform cardRoot;
    public GameObject cardImagePrefab;
    public AnimationPrefab cardSmokeAnimation;
    [SerializeField]
    private NumberImage _cardAmount;
    
    private CorpsController _corpsController;

    [SerializeField]
    private ColorObject _alphaShield;
    /// <summary>
    /// Counts outstanding ShowAlphaShield calls, so nested show and hide pairs keep the shield up
    /// until the last hide.
    /// </summary>
    private int _alphaShieldDisplayCount = 0;

    /// <summary>
    /// Setup and Resume reach these colliders through GetComponent, so they must exist before Setup
    /// runs.
    /// </summary>
    void Awake()
    {
        // as the scene file carried: the ranking buttons' colliders
        userRankingButton.gameObject.AddComponent<BoxCollider>();
        teamRankingButton.gameObject.AddComponent<BoxCollider>();
    }

    public void Setup(CorpsController corpsController)
    {
        _corpsController = corpsController;

        CorpsState state = CorpsLogic.GetState();
        // The cost is shown negated, so a need of 10 reads -10.
        _needPhysical.number = -state.needPhysical;
        UpdatePhysical();

        UpdateAbilitySelectButtonIcon();
        UpdateChanceAmuletAmount();

        UpdateTeamEventCheer(true);

        UpdateScorePoint();
        UpdateBPCardAmount();
        _stageBackground.MakePixelPerfect();

        userRankingButton.GetComponent<Collider>().enabled = false;
        teamRankingButton.GetComponent<Collider>().enabled = false;

        // A missing fever point counts as an empty gauge.
        float percent = state.bossFeverPoint != null ? state.bossFeverPoint.percent : 0f;
        _bossFever.Setup(percent);
        
        if (state.IsBossHuntingTime())
        {
            ShowBossHuntingTime();
        }
        else
        {
            ShowBossFever();
        }

        if (state.userChargePoint != null)
        {
            _specialMeter.Setup(state.userChargePoint.percent, state.userChargePoint.remainInvokeCount);
        }
        else
        {
            _specialMeter.Setup(0f, 0);
        }
    }

    public void RepeatCheck()
    {
        CheckBossFeverAndBossTime();
        UpdatePhysical();
    }

    /// <summary>
    /// The fever countdown ticks only while the gauge is shown at max; hunting time ticks whenever
    /// its panel is active.
    /// </summary>
    public void UpdateRemainTime()
    {
        if (_bossFever.gameObject.activeSelf && _bossFever.IsFeverMax())
        {
            _bossFever.UpdateRemainTime();
        }

        if (_bossHuntingTime.gameObject.activeSelf)
        {
            _bossHuntingTime.UpdateRemainTime();
        }
    }

    public void OnStateUpdated()
    {
        UpdateTeamEventCheer();
        UpdateChanceAmuletAmount();
        UpdateScorePoint();

        UpdateBossFever();
        UpdateChargePoint();
    }

    public void UpdateAbilitySelectButtonIcon()
    {
        CorpsState state = CorpsLogic.GetState();
        if (state.abilityType != null)
        {
            _abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(state.abilityType.Value);
            _abilityIcon.MakePixelPerfect();
        }
    }

    public void UpdateBPCardAmount()
    {
        CorpsState state = CorpsLogic.GetState();
        _cardAmount.number = state.GetTeamEventCheerAmount();
    }

    public void UpdateChanceAmuletAmount()
    {
        CorpsState state = CorpsLogic.GetState();
        _chanceAmuletNumber.number = state.GetChanceAmuletAmount();
    }

    public void UpdatePhysical()
    {
        var user = MyUserData.Instance;
        _physicGauge.Set(user.physical, user.maxPhysical);
    }

    public void UpdateScorePoint()
    {
        CorpsState state = CorpsLogic.GetState();
        EventTermLargeData termData = state.miniGame.GetTermData();
        if(termData == null)
        {
            Debug.LogError("event data is null");
            return;
        }
        
        // 前半／後半
        string classSuffix;
        // Term 1 gets the first-half label and any other term the second-half label; both totals
        // then tween over 0.3 seconds for that term.
        if (termData.termNumber == 1)
        {
            classSuffix = "label_header_point_half_first";
        }
        else
        {
            classSuffix = "label_header_point_half_second";
        }

        _teamScoreTermSprite.spriteName = classSuffix;
        _userPointTermSprite.spriteName = classSuffix;
        
        long point;
        point = state.corpsInfo.GetTermTotalPoint(EventPointType.BP, termData.termNumber);
        _userPointNumber.TweenTo(point, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete);
        
        point = state.corpsInfo.GetTeamTermTotalPoint(EventPointType.KnockDownPoint, termData.termNumber);
        _teamScoreNumber.TweenTo(point, 0.3f, EaseType.Linear, NumberImageTweener.ResetType.Complete);
    }

    /// <summary>
    /// With no cheer and the viewer shown or sliding, it hides and returns. With no cheer and the
    /// viewer hidden, Setup still runs but nothing is shown. With a cheer, it shows the viewer,
    /// passing force, or, if the viewer is already up and the expiry changed, refreshes the
    /// remaining time.
    /// </summary>
    public void UpdateTeamEventCheer(bool force = false)
    {
        CorpsState state = CorpsLogic.GetState();
        bool hasEvent = state.HasEventCheer();
        if (!hasEvent)
        {
            if (eventCheerViewer.isShow || eventCheerViewer.slideInOut.isTweenShowing)
            {
                eventCheerViewer.Hide();
                return;
            }
        }

        // Read before Setup overwrites it, so the old and new expiries can be compared.
        var expiredAt = eventCheerViewer.expiredAt;
        eventCheerViewer.Setup(state.teamEventCheer);
        
        if (hasEvent)
        {
            if (!eventCheerViewer.isShow)
            {
                eventCheerViewer.Show(force);
            }
            else if (expiredAt.HasValue && expiredAt.Value != state.teamEventCheer.expiredAt)
            {
                eventCheerViewer.ChangeRemainingTime();
            }
        }
    }

    public void UpdateChargePoint()
    {
        CorpsState state = CorpsLogic.GetState();

        if (state.userChargePoint != null)
        {
            _specialMeter.UpdateTo(state.userChargePoint.percent, state.userChargePoint.remainInvokeCount);
        }
        else
        {
            _specialMeter.Setup(0f, 0);
        }
    }


    public void ShowBossHuntingTime()
    {
        _feverUI.gameObject.SetActive(true);
        _bossHuntingTime.gameObject.SetActive(true);
        _bossFever.gameObject.SetActive(false);

        _bossHuntingTime.Show();
    }

    /// <summary>
    /// Resets to the gauge alone first, then turns the fever UI back on and shows max if the fever
    /// is already full.
    /// </summary>
    public void ShowBossFever()
    {
        CorpsState state = CorpsLogic.GetState();

        _feverUI.gameObject.SetActive(false);
        _bossHuntingTime.gameObject.SetActive(false);
        _bossFever.gameObject.SetActive(true);

        if (state.IsBossFeverMax())
        {
            _feverUI.gameObject.SetActive(true);
            _bossFever.ShowFeverMax();
        }
    }

    public void UpdateBossFever(bool useEffect = false)
    {
        CorpsState state = CorpsLogic.GetState();        
        float percent = state.bossFeverPoint != null ? state.bossFeverPoint.percent : 0f;
        // A full gauge whose fever has expired is drawn empty. percent can reach 1 only when
        // bossFeverPoint is non-null, so IsExpired is never called on null.
        if (percent == 1f && state.bossFeverPoint.IsExpired())
        {
            percent = 0f;
        }
        _bossFever.UpdateGauge(percent, false, 0.3f);
    }

    private void CheckBossFeverAndBossTime()
    {
        CorpsState state = CorpsLogic.GetState();

        // Fever and hunting state are switched only while fighting (Gaming); any change waits until
        // then.
        if (state.corpsStageState != CorpsState.CorpsStageState.Gaming)
        {
            return;
        }

        if (state.IsBossHuntingTime())
        {
            // The hunting panel is switched on only once; later calls see it active and do
            // nothing.
            if (!_bossHuntingTime.gameObject.activeSelf)
            {
                ShowBossHuntingTime();
            }
        }
        else
        {
            _bossHuntingTime.gameObject.SetActive(false);
            _bossFever.gameObject.SetActive(true);

            // Boss FEVER Max
            if (state.IsBossFeverMax())
            {
                // The state says max but the widget does not yet, so the fever-max sequence
                // starts.
                if (!_bossFever.IsFeverMax())
                {
                    StartCoroutine(CoBossFeverMax());
                }
            }
            else
            {
                // The state fell below max while the widget still shows it: the max display
                // animates away, then the fever UI hides and the gauge drops to 0.
                if (_bossFever.IsFeverMax())
                {
                    _bossFever.HideFeverMax(() =>
                    {
                        _feverUI.gameObject.SetActive(false);
                        _bossFever.ChangeTo(0f);
                    });
                }
                else
                {
                    if (_feverUI.activeSelf)
                    {
                        _feverUI.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits for the gauge tween to reach full, plays the gauge's max animation, pauses 0.4
    /// seconds, then waits for the controller's fever-max animation callback before showing max and
    /// the fever UI.
    /// </summary>
    private IEnumerator CoBossFeverMax()
    {
        while (_bossFever.gaugeValue < 1f)
        {
            yield return 0;
        }

        _bossFever.FeverMaxAnimation();

        yield return new WaitForSeconds(0.4f);

        bool isPlaying = true;
        _corpsController.ShowBossFeverMaxAnimation(() =>
        {
            isPlaying = false;
        });

        while (isPlaying)
        {
            yield return 0;
        }

        _bossFever.ShowFeverMax(() => {
            _feverUI.gameObject.SetActive(true);
        });
    }
    
    public void Pause()
    {
        eventCheerViewer.Pause();
    }
    
    public void Resume()
    {
        eventCheerViewer.Resume();

        userRankingButton.GetComponent<Collider>().enabled = true;
        teamRankingButton.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Each call raises the count and restarts the fade from alpha 0 to 0.8 over 0.3 seconds.
    /// </summary>
    public void ShowAlphaShield()
    {
        _alphaShieldDisplayCount ++;
        _alphaShield.alpha = 0f;
        _alphaShield.ChangeAlpha(0.8f, 0.3f, null, EaseType.Linear);
        _alphaShield.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the hide that brings the count to zero fades out; extra hides clamp at zero. Because
    /// the deactivate check runs after the fade, a show during the fade raises the count and keeps
    /// the shield active.
    /// </summary>
    public void HideAlphaShield()
    {
        -- _alphaShieldDisplayCount;
        if (_alphaShieldDisplayCount > 0)
        {
            return;
        }

        if (_alphaShieldDisplayCount < 0)
        {
            _alphaShieldDisplayCount = 0;
        }

        _alphaShield.ChangeAlpha(0f, 0.3f, () =>
        {
            if (_alphaShieldDisplayCount == 0 && _alphaShield.gameObject != null)
            {
                _alphaShield.gameObject.SetActive(false);
            }
        }, EaseType.Linear);
    }
}
