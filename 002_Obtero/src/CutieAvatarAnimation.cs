/*
 * Drives a skeletal avatar animation for one cute avatar, chosen by the cutieId in its data, and
 * adds a tint colour, boy-specific clip names and an automatic blink on top of the base avatar
 * animation. SetUp stores the data and refreshes the atlas. LoadAtlasTexture then loads a per-id
 * texture from Resources on a coroutine run by the RenderManager singleton. It keeps the loading
 * item so that DestroyCreatedMaterial can unload it. The mesh is set to white before a clip change
 * or release and the stored colour is applied again afterwards, so the tint lives in the color
 * field rather than in the mesh.
 */
using UnityEngine;

using SmoothMoves;
using Obtero.Models.Data;
using Obtero.Assets;

/// <summary>
/// きゅーてぃーあばたんの骨アニメ制御
/// </summary>
public class CutieAvatarAnimation : BaseAvatarAnimation
{
    /// <summary>
    /// きゅーてぃーあばたんのアニメーションモーション名
    /// </summary>
    public enum AnimationName
    {
        Anger,
        AbilityComplete,
        CharmGood,
        CharmGoodBoy,
        CharmBad,
        CharmBadBoy,
        Chat,
        Cycle,
        CycleYell,
        Happy,
        HappyBoy,
        IntelligenceGood,
        IntelligenceBad,
        Joy,
        JoyBoy,
        JoyLoop,
        JoyLoopBoy,
        LoveBad,
        LoveGood,
        LoveGoodBoy,
        PresentAfter,
        PresentAfterBoy,
        PresentBefore,
        PresentBeforeBoy,
        SitDown,
        Stand,
        Score,
        ScoreEnd,
        ScoreEndStay,
        Shock,
        Shy,
        ShyBoy,
        SadBoy,
        Sweeping,
        TakeBoard,
        Run,
        VitalityGood,
        VitalityBad,
        CyclingDamage,
        CyclingJump,
        CyclingLaveup,
        CyclingLovep,
        CyclingStay,
        CyclingTalk1,
        CyclingTalk2,
        CyclingTalkStay,
    }

    /// <summary>
    /// ボーイ絵が関わるアニメーション名
    /// </summary>
    public enum EnableBoyAnimationName
    {
        /// <summary>
        /// Play compares the requested clip name with these member names through Enum.IsDefined,
        /// and each match gets the Boy suffix, so "Joy" becomes "JoyBoy" while "Anger" passes
        /// through unchanged.
        /// </summary>
        CharmGood,
        CharmBad,
        Happy,
        Joy,
        JoyLoop,
        LoveGood,
        PresentAfter,
        PresentBefore,
        Sad,
        Shy,
    }


    /// <summary>
    /// Holds the item from the last completed load until DestroyCreatedMaterial unloads it and sets
    /// it back to null.
    /// </summary>
    private Obtero.Assets.CommonLoadingItem<Texture2D> _loadItem;

    /// <summary>
    /// Set by SetUp and cleared by Release; while it is null, LoadAtlasTexture hands back a null
    /// texture and UpdateAtlas only runs its callback.
    /// </summary>
    private CutieAvatarAnimationData _data;
    protected override bool useRenderTexture { get { return false; } }

    /// <summary>
    /// きゅーてぃーあばたんの色変化のためのカラー
    /// </summary>
    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }
    /// <summary>
    /// Defaults to white, which is also the value Format resets it to; setting it alone does not
    /// change the mesh until ApplyColor runs.
    /// </summary>
    [SerializeField]
    private Color _color = Color.white;

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // The colour is pushed to the mesh after base.Init, since ApplyColor does nothing while
        // boneAnimation is null.
        ApplyColor();
    }

    /// <summary>
    /// デフォルト状態に戻す
    /// </summary>
    public override void Format()
    {
        // 色を初期化。
        RestoreColor();

        // Resetting the field as well as the mesh means a later ApplyColor also yields white.
        color = Color.white;
        base.Format();
    }

    private void RestoreColor()
    {
        RestoreColor(boneAnimation);
    }

    /// <summary>
    /// Takes the BoneAnimation as a parameter so the release path can reset the exact instance
    /// being released; a null instance is ignored.
    /// </summary>
    private void RestoreColor(BoneAnimation ba)
    {
        if (ba != null)
        {
            ba.updateColors = false;
            ba.SetMeshColor(Color.white);
        }
    }

    public void ApplyColor()
    {
        if (boneAnimation != null)
        {
            boneAnimation.updateColors = true;
            boneAnimation.SetMeshColor(color);
        }
    }

    /// <summary>
    /// The mesh is white while the base class switches clips, and the stored tint is then applied
    /// to the new clip; the base result is returned unchanged.
    /// </summary>
    protected override bool ChangeBoneAnimation(string animationClipName)
    {
        // ずっと真っ暗な色を適用させないために。
        RestoreColor();

        var ret = base.ChangeBoneAnimation(animationClipName);

        // 元の色に戻す。
        ApplyColor();

        return ret;
    }

    protected override void ReleaseBoneAnimationInternal(BoneAnimation ba)
    {
        // ずっと真っ暗な色を適用させないために。
        RestoreColor(ba);

        base.ReleaseBoneAnimationInternal(ba);
    }

    protected override void LoadAtlasTexture(OnCompleteLoadAtlasTexture callback)
    {
        if(_data == null)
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
        // The id is zero-padded to three digits, so cutieId 7 gives
        // "<root>CutieAvatarAnimation/cutieavatar/cutieavatar_007".
        string path = string.Format("{0}CutieAvatarAnimation/cutieavatar/cutieavatar_{1:000}", BaseAvatarAnimation.textureRootPath, this._data.cutieId);
        CommonLoadingItem<Texture2D> loadItem = Obtero.Assets.CommonLoadingItem<Texture2D>.FromResourcesPath(path);
        // Load is only awaited when the item has no result yet.
        if(loadItem.Result == null)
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
        // The enum becomes its member name, so the string overload still applies the boy-name
        // swap.
        Play(animationName.ToString(), direction);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(AnimationName animationName)
    {
        Play(animationName.ToString());
    }

    /// <summary>
    /// 再生
    /// </summary>
    public override void Play(string animationName)
    {
        if (_data != null)
        {
            var masterData = Obtero.Common.MasterDataManager.GetCutie(_data.cutieId);
            // The master data is looked up on every Play, so the boy check follows the current
            // cutieId.
            if (masterData.IsBoy())  // キュータイプがボーイだったら
            {
                if (System.Enum.IsDefined(typeof(EnableBoyAnimationName), animationName))  // ボーイキュータイプでmotion名が同じ物のみ
                {
                    animationName = animationName + "Boy";  // アニメーションをボーイのものに
                }
            }
        }

        base.Play(animationName);
    }

    public override void Release()
    {
        // Data is cleared before the base release, so later atlas requests take the no-data paths.
        _data = null;
        base.Release();
    }


    public void SetUp(CutieAvatarAnimationData data, OnUpdateAtlasDelegate onComplete = null)
    {
        // Returns the bones to their original materials before the new data's atlas is requested.
        if (boneAnimation != null)
            boneAnimation.RestoreOriginalMaterials();
        _data = data;
        // Cuties always use the Normal figure, whereas the NPC setup takes the figure from its
        // data.
        figure = Figure.Normal;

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

    /// <summary>
	/// 自動瞬き
	/// </summary>
    protected override System.Collections.IEnumerator AutoWink()
    {
        _autoWinking = true;

        // 初回に待機する時間
        yield return new WaitForSeconds(Random.Range(3f, 7f));

        // Each pass swaps three Face textures while the face is Normal, waits winkDuration and
        // restores them. It then waits 0.5 s (about a 15% chance, giving a double blink) or 3 to 7
        // s before checking the stop flag.
        while (true)
        {
            if (this.face == Face.Normal && boneAnimation != null)
            {
                boneAnimation.SwapBoneTexture(
                    "Face", textureAtlas.name, "front_face_01",
                    textureAtlas.name, "front_face_02"
                );
                boneAnimation.SwapBoneTexture(
                    "Face", textureAtlas.name, "front_face_06",
                    textureAtlas.name, "front_face_17"
                );
                boneAnimation.SwapBoneTexture(
                    "Face", textureAtlas.name, "front_face_09",
                    textureAtlas.name, "front_face_18"
                );

                // 一定時間後に目を開ける
                yield return new WaitForSeconds(winkDuration);

                // This is checked again after the wait because the face or the bone animation may
                // have changed meanwhile, and the restore is skipped in that case.
                if (this.face == Face.Normal && boneAnimation != null)
                {
                    boneAnimation.RestoreBoneTexture("Face");
                }
            }

            // 二連続まばたきになる確率
            if (Random.Range(0f, 100f) < 15)
            {
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // 瞬きの間隔を変える
                yield return new WaitForSeconds(Random.Range(3f, 7f));
            }

            // 外部からオートウインクを強制停止された時に、フラグを見てループを抜ける
            if (!_isAutoWink)
            {
                // The stop flag is only read after the interval wait, so a stop request takes
                // effect up to about seven seconds later.
                if (face == Face.Normal && boneAnimation != null)
                {
                    boneAnimation.RestoreBoneTexture("Face");
                }
                break;
            }
        }
    }
}
