/*
 * Drives the rival enemy avatar in the snowball fight. CoWait holds a pitching-ready pose until
 * the cutin result reaches Excellent, then shows a shaking just-time marker until the wait
 * progress completes. Hit and HitCombo react to incoming snowballs with a damage pose, a face
 * sprite and a shake, and HitCombo also tilts the container through a fixed cycle of angles.
 * SetResult must be called before a combo so HitCombo knows whether to react at all. HitComplete
 * or MissHide then tween the container back to its origin, and Stop, HideJustTime and Reset tear
 * the effects down.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Scene;

public class MiniGameSnowBallFightAvatarRival : MiniGameSnowBallFightAvatarEnemy
{
    [SerializeField]
    private MotionObject _motion;
    [SerializeField]
    private MotionObject _justTime;
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private UISprite _face;
    [SerializeField]
    private Transform _snowBallHead;

    private int _hitComboCount;

    private Vector3 _defaultFacePosition;
    private Vector3 _defaultFaceScale;
    private MiniGameCutin.ResultType _resultType;

    /// <summary>
    /// Z tilts in degrees, applied one per combo hit in order and wrapping after the seventh.
    /// </summary>
    private readonly List<Vector3> _rotationList = new List<Vector3>{
        new Vector3(0, 0, 10),
        new Vector3(0, 0, -8),
        new Vector3(0, 0, 3),
        new Vector3(0, 0, 8),
        new Vector3(0, 0, -3),
        new Vector3(0, 0, -10),
        new Vector3(0, 0, 1)
    };

    protected override IEnumerator CoWait(float time, MiniGameSnowBallFightResultDefinition.Motion motion)
    {
        // _isPlaying stays true for the whole coroutine, from the ready pose until the just-time
        // marker is hidden.
        _isPlaying = true;

        var waitTime = time;
        // Starts advancing waitProgress toward 1 over waitTime; the second loop below ends only
        // once it reaches 1.
        Progress(1, waitTime, "waitProgress");

        switch (motion)
        {
            case MiniGameSnowBallFightResultDefinition.Motion.Normal:
                _avatar.Play(NpcAvatarAnimation.AnimationName.PitchingReadyOverAction, BaseAvatarAnimation.Direction.FrontLeft);
                break;

            case MiniGameSnowBallFightResultDefinition.Motion.Over:
                _avatar.Play(NpcAvatarAnimation.AnimationName.PitchingReadyOverAction2, BaseAvatarAnimation.Direction.FrontLeft);
                break;
        }

        // The just-time marker appears only once the cutin judgment turns Excellent, checked once
        // per frame.
        while (GetCutinResult() != MiniGameCutin.ResultType.Excellent)
        {
            yield return new WaitForEndOfFrame();
        }

        _justTime.gameObject.SetActive(true);
        _justTime.Setup();
        _justTime.Shake(20f);

        while (waitProgress < 1f)
        {
            yield return new WaitForEndOfFrame();
        }

        _justTime.gameObject.SetActive(false);

        _isPlaying = false;
    }

    public override void Hit(MiniGameCutin.ResultType resultType)
    {
        base.Hit(resultType);

        _avatar.Play(NpcAvatarAnimation.AnimationName.DamagePose);

        // A Miss result leaves the face sprite and the head snowball as they were.
        switch (resultType)
        {
            case MiniGameCutin.ResultType.Excellent:
                _snowBallHead.gameObject.SetActive(true);
                _face.spriteName = "face_2";
                break;

            case MiniGameCutin.ResultType.Good:
                _snowBallHead.gameObject.SetActive(true);
                _face.spriteName = "face_1";
                break;
        }

        _face.MakePixelPerfect();

        RaidTeamState teamState = RaidTeamServiceGenerated.New().GetState();

        _motion.Setup();

        // With a combo ratio above 1 only the shake plays here, and HitCombo plays the damage clip
        // on its last hit; otherwise the clip plays when this shake finishes.
        if (teamState.comboRatio > 1f)
        {
            _motion.Shake(20f);
        }
        else
        {
            _motion.Shake(20f, () => _animation.Play("SnowBallRivalDamage"));
        }
    }

    public void SetResult(MiniGameCutin.ResultType resultType)
    {
        _resultType = resultType;
    }

    public override void HitCombo(bool isLast = false)
    {
        base.HitCombo(isLast);

        // After SetResult with Miss, combo hits do nothing here beyond the base behaviour.
        if (_resultType != MiniGameCutin.ResultType.Miss)
        {
            _avatar.Play(NpcAvatarAnimation.AnimationName.DamagePose);

            _container.transform.localRotation = Quaternion.Euler(_rotationList[_hitComboCount]);
            // Advances the tilt index, wrapping by list size, or returns it to 0 on the last hit;
            // e.g. index 6 applies (0,0,1) and then moves to (6+1)%7 = 0.
            _hitComboCount = isLast ? 0 : (_hitComboCount + 1) % _rotationList.Count;

            _motion.Setup();

            // ラスト以外はシェイクだけ
            if (!isLast)
            {
                _motion.Shake(20f);
            }
            else
            {
                _motion.Shake(20f, () => _animation.Play("SnowBallRivalDamage"));
            }
        }
    }

    public override void HitComplete()
    {
        base.HitComplete();

        HOTween.To(_container, 0.3f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInCubic));
    }

    public override void MissHide()
    {
        base.MissHide();

        //直前までベクトル（挙動）が固定されてしまっていたので、念のためリセットさせておく
        _avatar.Play(NpcAvatarAnimation.AnimationName.SetPosition);

        // コンテナを元に戻す
        HOTween.To(_container, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInCubic));
    }

    public void Stop()
    {
        // Halts CoWait and any other coroutine on this component, the avatar animation and the
        // base tweener.
        StopAllCoroutines();

        _avatar.Stop();

        _tweener.Kill();
    }

    public void HideJustTime()
    {
        _justTime.gameObject.SetActive(false);
    }

    public override void Reset()
    {
        base.Reset();
        // Undoes the head snowball shown by an Excellent or Good hit.
        _snowBallHead.gameObject.SetActive(false);
    }
}
