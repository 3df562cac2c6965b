/*
 * Drives the skeletal animation for a human NPC avatar, chosen by npcId and costume type in its
 * data, and remembers the last clip requested through the typed single-argument Play. SetUp
 * restores the original materials, stores the data, takes the figure from it and refreshes the
 * atlas. LoadAtlasTexture loads the per-npc texture from Resources on a coroutine run by the
 * RenderManager singleton. It keeps the loading item so that DestroyCreatedMaterial can unload it.
 * After Release clears the data, atlas updates only run their callback.
 */
using UnityEngine;
using SmoothMoves;
using Obtero.Models.Data;
using Obtero.Assets;

/// <summary>
/// ひとアバタン（NPC）の骨アニメ制御
/// </summary>
public class NpcAvatarAnimation : BaseAvatarAnimation
{
    /// <summary>
    /// ひとアバタン（NPC）のアニメーションモーション名
    /// </summary>
    public enum AnimationName
    {
        BossyStand,
        BossyStandAction,
        Cough,
        Cycle,
        CycleYell,
        DefenceStand,
        DefenceStandLeft,
        DamagePose,     /* やられポーズ（仰向き） */
        GiftStand,
        GiftRun,
        JumpSad,
        KnockAfter,
        KnockBefore,
        KnockWait,
        KnockChanceTime,
        LineupRead,
        LineupReadStand,
        StartingLineupStand,
        Stand,
        Score,
        ScoreEnd,
        ScoreEndStay,
        Sweeping,
        Sweeping2,
        TakeBoard,
        Run,
        RunSad,
        Entry,
        Disgust,
        MemberChange,
        PitchingReady,
        PitchingReadyOverAction,
        PitchingReadyOverAction2,
        PitchingSummary,
        PitchingSummaryLeftArm,
        PitchingWait,
        PitchingWaitAction,
        PitchingWaitBounce,
        PitchingWaitDamage,
        SetPosition,
        SetPositionLeft,
        SkyDragonSummary,
        UsedUp,
        CafeIdleCake,
        CafeIdleCup,
        CafeIdleJuice,
        CafeIdleNewsPaper,
        CafeIdleOmletRice,
        CafeComplete,
        InukaiPitchingReadyLeft,
        InukaiPitchingSummaryLeft,
        BallThrow,
        BanzaiJump,
        BaseCover,
        BaseCoverCatch,
        BattingStay,
        BattingOverAction,
        BattingOverActionAfter,
        BattingOverLook,
        BattingSummaryHitPose,
        BattingSummaryAfter,
        BatterPose,
        Bow,
        Delight,
        DivingCatchPose,
        FlyCatch,
        JumpCatch,
        HeadSlidingHighAngle,
        HeadSlidingPose,
        StandGlove,
        Swing,
        SwingWait,
        SwingReady,
        Pitching,
        PitchingOverActionShort,
        PitchingOverActionReadyShort,
        RunGlove,
        SwingReadyRightArm,
        SwingRightArmAfter,
        Sliding,
        Braking,
        Cheer,
        FlyCatchCatched,
        TeamShowdownStand,
        ThunderPose,
        PitchingReadyWait,
        PitcherRoutine,
        FeelDown,
        Tired,
        Joy,

        KunioSetPosition,
        KunioPitchingReady,
        RikiPitchingReady,
        KunioPitchingSummary,
    }

    /// <summary>
    /// Holds the item from the last completed load until DestroyCreatedMaterial unloads it and sets
    /// it back to null.
    /// </summary>
    private Obtero.Assets.CommonLoadingItem<Texture2D> _loadItem;

    // 現在のアニメーション名
    public NpcAvatarAnimation.AnimationName currentAnimation { get; private set; }
    // 裏を持っているかどうか
    public override bool hasBack { get { return _data.hasBack; } }

    /// <summary>
    /// Set by SetUp and cleared by Release; hasBack reads it directly.
    /// </summary>
    private NpcAvatarAnimationData _data;
    protected override bool useRenderTexture { get { return false; } }

    protected override void LoadAtlasTexture(OnCompleteLoadAtlasTexture callback)
    {
        if (_data == null)
        {
            // With no data the callback runs at once with null and no coroutine is started.
            callback(null);
            return;
        }
        // The coroutine runs on the RenderManager singleton's component rather than on this one.
        Beltelio.Singleton<RenderManager>.Instance.StartCoroutine(this.CoLoadAtlasTexture(callback));
    }

    private System.Collections.IEnumerator CoLoadAtlasTexture(OnCompleteLoadAtlasTexture callback)
    {
        // School-uniform costumes read from the npc_school folder and every other costume type
        // reads from npc.
        string typeName = _data.costumeType == NpcAvatarAnimationData.CostumeType.SchoolUniform ? "npc_school" : "npc";
        // The type name fills both the folder and the file prefix, so SchoolUniform with npcId 42
        // gives "<root>NpcAvatarAnimation/npc_school/npc_school_042".
        string path = string.Format("{0}NpcAvatarAnimation/{1}/{1}_{2:000}", BaseAvatarAnimation.textureRootPath, typeName, this._data.npcId);
        CommonLoadingItem<Texture2D> loadItem = Obtero.Assets.CommonLoadingItem<Texture2D>.FromResourcesPath(path);
        // Load is only awaited when the item has no result yet.
        if (loadItem.Result == null)
        {
            yield return loadItem.Load();
        }

        callback(loadItem.Result);
        _loadItem = loadItem;
    }

    protected override void DestroyCreatedMaterial()
    {
        if (_loadItem != null)
        {
            _loadItem.Unload(false);
            _loadItem = null;
        }
        base.DestroyCreatedMaterial();
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(AnimationName animationName, Direction direction)
    {
        // This overload goes straight to the string Play and leaves currentAnimation unchanged.
        Play(animationName.ToString(), direction);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(AnimationName animationName)
    {
        // Recorded before playback, so currentAnimation holds the requested clip even if playing
        // it does nothing.
        currentAnimation = animationName;
        Play(animationName.ToString());
    }

    public override void Release()
    {
        // Data is cleared before the base release, so later atlas requests take the no-data paths.
        _data = null;
        base.Release();
    }


    public void SetUp(NpcAvatarAnimationData data, OnUpdateAtlasDelegate onComplete = null)
    {
        if (boneAnimation != null)
            boneAnimation.RestoreOriginalMaterials();
        _data = data;
        // The figure comes from the data, unlike cuties, which always use Normal.
        figure = data.figure;

        UpdateAtlas(onComplete);
    }


    /// <summary>
    /// アニメーションで使用するアトラス更新
    /// </summary>
    public override void UpdateAtlas(OnUpdateAtlasDelegate callback = null)
    {
        // Without data the callback still fires, so a caller waiting on SetUp's onComplete is
        // still notified.
        if (_data == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        base.UpdateAtlas(callback);
    }
}
