/*
 * Shows a showdown level, an experience bar, the experience left to the next level and the next
 * reward, using level data looked up from the current event state. SetupLevel fills the fields
 * that SetExp and UpdateGauge read: the previous and next thresholds and the span between them. To
 * animates currentExp with a HOTween tween whose setter calls SetExp on each step; SetExp caps the
 * value at the next threshold and calls the level-up callback once the cap is reached. At max
 * level the thresholds become long.MaxValue and the bar stays full.
 */
using System;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownPlayerLevelGauge : BaseScript
{
    

    [SerializeField]
    private NumberImage _levelNumber = null;
    [SerializeField]
    private NumberImage _nextLevelNumber = null;
    [SerializeField]
    private ItemIcon _nextIncentiveIcon = null;
    [SerializeField]
    private UISlider _expGauge = null;
    [SerializeField]
    private NumberImageTweener _remainExpNumber = null;
    [SerializeField]
    private GameObject _hasNextLevel = null;
    [SerializeField]
    private GameObject _noNextLevel = null;
    [SerializeField]
    private GameObject _maxLevel = null;

    private bool _isMax = false;
    private long _currExp;
    private long _prevExp;
    private long _nextExp;
    private long _deltaExp;

    private Holoville.HOTween.Tweener _updateExpTweener;
    private CompleteDelegate _onLevelUp;
    private CompleteDelegate _onUpdateExpComplete;


    public long currentExp
    {
        get { return _currExp; }
        set
        {
            SetExp(value);
        }
    }

    /// <summary>
    /// No entry for this level means the previous level was the last one, and no entry for the next
    /// level means this one is; both cases switch the gauge to max. Otherwise the bar spans from
    /// this level's required experience to the next level's: 1000 and 1500 with exp 1200 give a bar
    /// at 0.4 and 300 remaining.
    /// </summary>
    public void SetupLevel(int level, long exp)
    {

        var state = TeamShowdownLogic.GetState();
        int eventId = state.eventId.Value;
        var opponentType = state.opponentType;
        ShowdownLevelData curr = MasterDataManager.GetShowdownLevelData(eventId, level, opponentType);
        if (curr == null)
        {
            SetMaxLevel(level - 1);
            return;
        }

        ShowdownLevelData next = MasterDataManager.GetShowdownLevelData(eventId, level + 1, opponentType);
        if (next == null)
        {
            SetMaxLevel(level);
            return;
        }
        _isMax = false;
        _maxLevel.gameObject.SetActive(false);

        var nextSection = MasterDataManager.GetShowdownLevelNextIncentiveSection(eventId, level);
        var incentives = MasterDataManager.GetShowdownLevelNextIncentiveProducts(nextSection);
        ProductEntity nextIncentive = null;
        // Only the first product of the next incentive section is shown.
        if (incentives != null && incentives.Count > 0)
        {
            nextIncentive = incentives[0];
        }

        SetupLevel(level, exp, curr.needExperiencePoint, next.needExperiencePoint, nextSection, nextIncentive);
    }

    private void SetupLevel(int level, long exp, long prevExp, long nextExp, ShowdownLevelIncentiveSectionLargeData nextSection, ProductEntity nextIncentive)
    {
        _prevExp = prevExp;
        _nextExp = nextExp;
        _deltaExp = _nextExp - _prevExp;

        _levelNumber.number = level;
        // The remaining experience is cast to int and floored at zero; next 1500 with exp 1200
        // gives 300.
        _remainExpNumber.number = Mathf.Max(0, (int)(nextExp - exp));

        _currExp = exp;
        UpdateGauge();
        SetNextIncentive(nextSection, nextIncentive);
    }

    /// <summary>
    /// Finishes any running experience tween first, then fills the bar. Setting both thresholds to
    /// long.MaxValue makes UpdateGauge report full.
    /// </summary>
    private void SetMaxLevel(int level)
    {
        _isMax = true;

        if (_updateExpTweener != null)
        {
            _updateExpTweener.Complete();
            _updateExpTweener = null;
        }

        _levelNumber.number = level;

        _expGauge.value = 1.0f;

        _nextExp = long.MaxValue;
        _deltaExp = long.MaxValue;
        _maxLevel.gameObject.SetActive(true);

        SetNextIncentive(null, null);
    }

    /// <summary>
    /// Shows the next reward only when both the section and the product exist; otherwise shows the
    /// no-next panel.
    /// </summary>
    private void SetNextIncentive(ShowdownLevelIncentiveSectionLargeData nextSection, ProductEntity nextIncentive)
    {
        if (nextSection != null && nextIncentive != null)
        {
            _hasNextLevel.SetActive(true);
            _noNextLevel.SetActive(false);
            _nextLevelNumber.number = nextSection.level;
            _nextIncentiveIcon.SetData(nextIncentive);
        }
        else
        {
            _hasNextLevel.SetActive(false);
            _noNextLevel.SetActive(true);
        }
    }

    /// <summary>
    /// When the value is unchanged, completes at once without a tween. Otherwise it kills any
    /// earlier tween and tweens currentExp through PlugLong, so each step passes through SetExp;
    /// both callbacks are cleared once the tween ends.
    /// </summary>
    public void To(long newExp, float time = 0.3f, CompleteDelegate onLevelUp = null, CompleteDelegate onComplete = null)
    {
        _onLevelUp = onLevelUp;
        _onUpdateExpComplete = onComplete;

        if (newExp == _currExp)
        {
            OnUpdateExpComplete();
            return;
        }

        if (_updateExpTweener != null)
            _updateExpTweener.Kill();
        _updateExpTweener = Holoville.HOTween.HOTween.To(this, time, new Holoville.HOTween.TweenParms()
            .Prop("currentExp", new PlugLong(newExp))
            .OnComplete(OnUpdateExpComplete)
        );
    }

    public void Pause()
    {
        if (_updateExpTweener != null)
            _updateExpTweener.Pause();
    }

    public void Resume()
    {
        // At max level, Resume finishes the paused tween instead of continuing it.
        if (_isMax)
        {
            Complete();
        }
        else
        {
            if (_updateExpTweener != null)
                _updateExpTweener.Play();
        }
    }

    public void Complete()
    {
        if (_updateExpTweener != null)
        {
            _updateExpTweener.Complete();
            _updateExpTweener = null;
        }
    }

    public void SetExp(long value)
    {
        // Caps at the next threshold, so a tween toward 1800 with the next threshold at 1500 stops
        // the bar at full with 0 remaining; while not at max, each call that reaches the cap
        // invokes onLevelUp.
        var v = Math.Min(value, _nextExp);
        _currExp = v;
        _remainExpNumber.number = Mathf.Max(0, (int)(_nextExp - v));
        UpdateGauge();

        if (!_isMax && v >= _nextExp)
        {
            if (_onLevelUp != null)
                _onLevelUp();
        }
    }

    /// <summary>
    /// Gives the fraction of the current level's span: previous 1000, next 1500 and current 1200
    /// give 200 / 500 = 0.4.
    /// </summary>
    private void UpdateGauge()
    {
        float d = _currExp - _prevExp;
        var v = (_deltaExp == long.MaxValue) ? 1f : (d / _deltaExp);
        _expGauge.value = v;
    }

    /// <summary>
    /// Clears both callbacks after invoking, so a later To starts with none.
    /// </summary>
    private void OnUpdateExpComplete()
    {
        if (_onUpdateExpComplete != null)
            _onUpdateExpComplete();

        _onLevelUp = null;
        _onUpdateExpComplete = null;
    }

    /// <summary>
    /// Drops the callbacks so none fire after formatting.
    /// </summary>
    public override void Format()
    {
        base.Format();

        _onLevelUp = null;
        _onUpdateExpComplete = null;
    }

    public delegate void CompleteDelegate();
}
