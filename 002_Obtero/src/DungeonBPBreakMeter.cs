/*
 * Shows a BP gauge that turns into a break button with a countdown once full, and turns back when
 * the countdown ends. Setup reads the dungeon state and picks the full or partial layout. When the
 * gauge is full and the break animation has not played for this state, it hands off to
 * CoChangeButton, which plays the button and break animations in timed steps and then sets
 * bpBreakAnimationPlayed. Gauge changes come through the Meter base: OnChangeUpdate syncs the
 * slider and OnOverLimit starts the same switch. The countdown's onExpire restores the normal
 * button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonBPBreakMeter : Meter
{
    [SerializeField]
    GameObject _gaugeRoot;

    [SerializeField]
    UISlider _meter;

    [SerializeField]
    GameObject _meterThumb;

    [SerializeField]
    GameObject _normalButton;

    [SerializeField]
    NumberImage _normalPhysical;

    [SerializeField]
    GameObject _breakButton;

    [SerializeField]
    NumberImage _breakPhysical;

    [Header("Animation")]

    [SerializeField]
    Animation _breakButtonAnimation;

    [SerializeField]
    GameObject _remainTimeRoot;

    [SerializeField]
    RemainingTimeViewer _breakRemainTime;

    [SerializeField]
    Collider _buttonCollider;

    [SerializeField]
    Animation _bpBreakAnimation;

    [SerializeField]
    bool _useAnimation = true;

    [SerializeField]
    UISprite _bpBreakRatio;

    public override void Setup(int numberValue, int maxValue)
    {
        base.Setup(numberValue, maxValue);

        if (_meterThumb != null)
        {
            _meterThumb.SetActive(false);
        }

        // ボタンを押せるように
        _buttonCollider.enabled = true;

        Obtero.Models.State.DungeonState state = DungeonLogic.GetState();

        _meter.value = MeterFillAmount();

        if (_normalPhysical != null)
        {
            // Both buttons show the needed physical as a negative number.
            _normalPhysical.SetNumber(-state.needPhysical);
        }

        if (_breakPhysical != null)
        {
            _breakPhysical.SetNumber(-state.needPhysical);
        }

        if (_bpBreakAnimation != null)
        {
            _bpBreakAnimation.gameObject.SetActive(false);
        }

        // percent comes from the Meter base after base.Setup; a value of 1 or more counts as full.
        if (percent >= 1f)
        {
            if (_useAnimation && !state.bpBreakAnimationPlayed)
            {
                // Invoke calls the method by its name after 0.01 s, so renaming ChangeButton
                // breaks this call.
                Invoke("ChangeButton", 0.01f);
            }
            else
            {
                _normalButton.SetActive(false);
                _breakButton.SetActive(true);
            }

            _gaugeRoot.SetActive(false);
            _remainTimeRoot.SetActive(true);

            if (_breakRemainTime != null)
            {
                _breakRemainTime.Setup(state.teamEventFever.expiredAt);
                // Removing before adding keeps a single subscription when Setup runs more than
                // once.
                _breakRemainTime.onExpire -= OnExpiredBreakTime;
                _breakRemainTime.onExpire += OnExpiredBreakTime;
            }
        }
        else
        {
            _normalButton.SetActive(true);
            _breakButton.SetActive(false);
            // Dropping below full clears the flag so the next fill plays the animation again.
            state.bpBreakAnimationPlayed = false;

            _gaugeRoot.SetActive(true);
            _remainTimeRoot.SetActive(false);
        }
    }

    private void ChangeButton()
    {
        StartCoroutine(CoChangeButton());
    }

    IEnumerator CoChangeButton()
    {
        Obtero.Models.State.DungeonState state = DungeonLogic.GetState();

        // The sprite name is built from bpBreakRatio, so a ratio of 3 gives "num_FS_3".
        _bpBreakRatio.spriteName = "num_FS_" + state.bpBreakRatio;

        if (_breakRemainTime != null)
        {
            _breakRemainTime.Setup(state.teamEventFever.expiredAt);
            _breakRemainTime.onExpire -= OnExpiredBreakTime;
            _breakRemainTime.onExpire += OnExpiredBreakTime;
        }

        // 金ボタンへの切り替えを開始
        yield return new WaitForSeconds(0.01f);
        _normalButton.SetActive(true);
        _breakButton.SetActive(false);

        // Waits, with the normal button showing, until the game item window has been opened. From
        // there the collider stays off for 1.7 + 0.7 + 1.1 = 3.5 s.
        yield return new WaitUntil(() => state.hasOpenedGameItemWindow);

        _buttonCollider.enabled = false;

        // ボタンアニメーション再生
        _breakButtonAnimation.Play();
        yield return new WaitForSeconds(1.7f);

        _bpBreakAnimation.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        // 物理表示切り替え
        _gaugeRoot.SetActive(false);
        _remainTimeRoot.SetActive(true);

        yield return new WaitForSeconds(1.1f);

        _bpBreakAnimation.gameObject.SetActive(false);

        // もう一回ボタンを押せるように
        _buttonCollider.enabled = true;
        state.bpBreakAnimationPlayed = true;
    }

    void OnExpiredBreakTime()
    {
        StartCoroutine(CoChangeToNormalButton());
    }

    IEnumerator CoChangeToNormalButton()
    {
        _breakButton.SetActive(false);

        yield return new WaitForSeconds(0.4f);

        // Empties the slider so the normal button starts from an empty gauge. The handler is
        // removed so that a later Setup attaches it again.
        _meter.value = 0f;
        _normalButton.SetActive(true);

        if (_breakRemainTime != null)
        {
            _breakRemainTime.onExpire -= OnExpiredBreakTime;
        }
    }

    /// <summary>
    /// ゲージを指定の場所へ移動する
    /// </summary>
    /// <param name="target">目標地点</param>
    public void PlayGaugeAnimationInSpeed(int target, Action onComplete = null, float speed = 100f)
    {
        // OnChangeUpdate shows the thumb while the gauge moves. This callback hides it again when
        // the move completes, before onComplete runs.
        ChangeInSpeed(target, () =>
        {
            if (_meterThumb != null)
            {
                _meterThumb.SetActive(false);
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }, speed);
    }

    protected override void OnChangeUpdate(float val)
    {
        base.OnChangeUpdate(val);

        if (_meterThumb != null)
        {
            _meterThumb.SetActive(true);
        }

        _meter.value = MeterFillAmount();
    }

    protected override void OnOverLimit()
    {
        // Stopping iTween on this object halts the running gauge change before the buttons switch.
        iTween.Stop(gameObject, false);

        if (_meterThumb != null)
        {
            _meterThumb.SetActive(false);
        }

        ChangeButton();
    }

    public void SetResult(int resultValue, int maxValue)
    {
        // Stops any running gauge change first so it cannot overwrite the result that Setup sets.
        iTween.Stop(gameObject, false);

        Setup(resultValue, maxValue);
    }

    float MeterFillAmount()
    {
        return percent;
    }
}
