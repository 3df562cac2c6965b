/*
 * Plays a two-pass running sequence for one duel avatar. It first runs small along the back from
 * left to right, then larger along the front from right to left, each pass with a tire ground
 * marker and smoke. Setup starts the Run animation, the coroutine drives both moves with HOTween,
 * and FormatAnimation completes any tween still running on the container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// タイヤ回転
/// </summary>
public class DuelTireRunningAnimation : DuelSingleAnimation
{
    // タイヤ回転時のアバター地面付箋
    [SerializeField]
    private GameObject _tireRoot = null;

    // 奥側のアバター表示用（DuelPlayer1のdepth8）
    [SerializeField]
    private UIWidget _depth8 = null;

    // 手前側のアバター表示用（DuelPlayer1のdepth10）
    [SerializeField]
    private UIWidget _depth10 = null;

    // 煙
    [SerializeField]
    private ParticleSystem _smoke = null;

    public override void Setup(DuelAvatar avatar1)
    {
        // avatarContainer中央に配置
        _avatar1NameScale = Vector3.one;

        base.Setup(avatar1);

        _avatar1.Play("Run");
    }

    /// <summary>
    /// Complete, unlike Kill, moves the container straight to the end position of an unfinished
    /// tween.
    /// </summary>
    protected override void FormatAnimation()
    {
        base.FormatAnimation();

        // コルーチンの中にあるHOTweenを止める
        HOTween.Complete(_avatarContainer1.transform);
    }

    protected override IEnumerator CoAvatarAnimation()
    {
        // Waits one frame before changing depth, facing and position.
        yield return 0;

        float time = 2f;
        float waitTime = 1.5f;

        //-------------------------------
        // 奥側に走る設定
        //-------------------------------
        // タイヤ回転アニメーション
        _avatar1.UpdateAvatarDepth(_depth8);
        _avatar1.direction = BaseAvatarAnimation.Direction.FrontRight;

        // 奥に小さく表示
        _avatarContainer1.transform.localScale = Vector3.one * 0.5f;
        _avatarContainer1.transform.localPosition = new Vector3(-500f, 90f, 276f);

        // アバター地面付箋の大きさ設定
        _tireRoot.transform.localScale = Vector3.one;

        yield return null;

        // Runs one frame after the container was placed at this pass's start, clearing old
        // particles before the move begins.
        _smoke.Clear();

        // 奥側にアバターを動かす。
        HOTween.To(_avatarContainer1.transform, time, new TweenParms().Prop("localPosition", new Vector3(500f, 90f, 276f)).Ease(EaseType.Linear));

        // Each pass lasts time plus waitTime, 2 + 1.5 = 3.5 seconds. Both passes take about 7
        // seconds plus the single-frame yields before Play is called.
        yield return new WaitForSeconds(time);
        yield return new WaitForSeconds(waitTime);

        //-------------------------------
        // 手前側に走る設定
        //-------------------------------
        // タイヤ回転アニメーション
        _avatar1.UpdateAvatarDepth(_depth10);
        _avatar1.direction = BaseAvatarAnimation.Direction.FrontLeft;						// 向きは左側へ

        // 手前に大きく表示
        _avatarContainer1.transform.localScale = Vector3.one * 0.9f;
        _avatarContainer1.transform.localPosition = new Vector3(500f, -300f, -114f);

        // アバター地面付箋の大きさ設定
        _tireRoot.transform.localScale = new Vector3(-1f, 1f, 1f);

        yield return null;

        _smoke.Clear();

        // 手前側にアバターを動かす。
        HOTween.To(_avatarContainer1.transform, time, new TweenParms().Prop("localPosition", new Vector3(-550f, -300f, -114f)).Ease(EaseType.Linear));

        yield return new WaitForSeconds(time);
        yield return new WaitForSeconds(waitTime);

        Play();
    }
}
