/*
 * Shows the result of the control scene using only the catcher mob at 5x, after stopping the
 * looping sound. A Bad result plays the bad catcher motion with the burst effect and lines hidden,
 * then tweens the mob down to 1.7x. Any other result shows the burst and radiation lines, waits
 * 0.2 s and also plays the avatar animation. All results then play the catch sound and the burst
 * and wait 0.5 s before handing the callbacks to the base class.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class AbilityUpSceneControlResultAnimation : AbilityUpSceneBase
{
    [SerializeField]
    private AirBurstEffect _airBurstEffect;
    [SerializeField]
    private Animation _avatarAnimation;

    public override IEnumerator CoResultAnimation(ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback)
    {
        // Ends the loop started by the control scene's CoStartAnimation.
        SoundManager.Instance.StopLoopSE();

        MoveToHidePosition(playerContainer);
        MoveToHidePosition(anotherContainer);

        mobContainer.transform.localScale = Vector3.one * 5f;
        mobContainer.transform.localPosition = new Vector3(0, -130f, 0);

        // Only Bad has its own branch, so Good, Excellent and any other value all take the default
        // branch.
        switch (type)
        {
            case ResultType.Bad:
                mob.Play(MobAvatarAnimation.AnimationName.CatcherControlBad);
                _airBurstEffect.gameObject.SetActive(false);
                line.gameObject.SetActive(false);
                bg.Switch(AbilityUpBgController.BgType.Radiation);
                break;
            default:
                mob.Play(MobAvatarAnimation.AnimationName.CatcherControlGood);
                _airBurstEffect.gameObject.SetActive(true);
                _airBurstEffect.transform.localPosition = new Vector3(-16, -9, -1);
                line.gameObject.SetActive(true);
                line.Play(AbilityUpLineController.LineType.Radiation);
                yield return new WaitForSeconds(0.2f);
                break;
        }

        // Only Bad shrinks the mob from 5x to 1.7x over 0.3 s. The tween is not awaited; it runs
        // during the waits below.
        if (type == ResultType.Bad)
        {
            HOTween.To(mobContainer.transform, 0.3f,
                new TweenParms().Prop("localScale", Vector3.one * 1.7f)
                .Ease(EaseType.EaseOutBack));
        }

        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);
        _airBurstEffect.Play();
        // The avatar animation is skipped for Bad, which matches the hidden burst in that branch.
        if (type != ResultType.Bad)
        {
            _avatarAnimation.Play();
        }

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(base.CoResultAnimation(type, onShowResultCallback, onShowScoreCallback));
    }
}
