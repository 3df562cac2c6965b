/*
 * Drives the skeletal animation for mob characters, which never blink, and provides a typed Play
 * for their clip names and a way to hide bones. HideBone records each hidden name, and
 * ReleaseBoneAnimationInternal shows those bones again and clears the set before the base release
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モブアバターの骨アニメ制御
/// </summary>
public class MobAvatarAnimation : BaseAvatarAnimation
{
    /// <summary>
    /// モブアバターのアニメーションモーション名
    /// </summary>
    public enum AnimationName
    {
        CatcherWait,
        CatcherPose,
        CatcherBreakingBad,
        CatcherCatch,
        CatcherCatchGood,
        CatcherCatchExcellent,
        CatcherControl,
        CatcherControlBad,
        CatcherControlGood,
        CatcherClosePlayPose,
        CatcherClosePlayTouch,
        CatcherStand,
        PlateUmpireCallFourBallStay,
        PlateUmpireCallOut,
        UmpirePlayballStay,
        PlateUmpireCallSafe,
    }

    private List<string> _textureSwappableBoneNames = new List<string>();
    /// <summary>
    /// A set, so hiding the same bone twice records it once and restores it once.
    /// </summary>
    private HashSet<string> _hiddenBoneNames = new HashSet<string>();

    /// <summary>
    /// モブアバターは表情変化はいらないが、常に指定しなければいけないためにモブアバター側にもプロパティを乗っけています。
    /// </summary>
    public override Face face { get; set; }
    /// <summary>
    /// テクスチャを入れ替える骨の名前
    /// </summary>
    public override List<string> textureSwappableBoneNames { get { return _textureSwappableBoneNames; } }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // The blink flag is turned off before base.Init runs.
        _isAutoWink = false; // モブアバターは瞬きしない。
        base.Init();
    }

    protected override void ReleaseBoneAnimationInternal(SmoothMoves.BoneAnimation ba)
    {
        // 表示を元に戻す。
        foreach (var boneName in this._hiddenBoneNames)
        {
            this.boneAnimation.HideBone(boneName, false);
        }
        this._hiddenBoneNames.Clear();

        base.ReleaseBoneAnimationInternal(ba);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(AnimationName animationName)
    {
        this.Play(animationName.ToString());
    }

    /// <summary>
    /// ボーンを非表示にする。
    /// </summary>
    public void HideBone(string boneName)
    {
        // With no bone animation the name is not recorded, so release has nothing to restore for
        // it.
        if (this.boneAnimation == null)
            return;
        this._hiddenBoneNames.Add(boneName);
        this.boneAnimation.HideBone(boneName, true);
    }
}
