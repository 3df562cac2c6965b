/*
 * Base behaviour for one animated comic panel, which derived classes fill in by overriding
 * CoLoadAsset and CoPlay; the base versions wait one frame. Initialize must run first, since
 * nearly every member reads the controller, root or UI it stores. Avatars are fetched through the
 * GetAvatar overloads: ComaController picks and builds each one, its render-queue adjuster is
 * registered with the root's ComaCamera, and both are remembered. Format returns the remembered
 * live avatars to the pool, StopCamera disables the camera and unregisters the adjusters, and
 * Release frees the render texture and destroys the root and UI objects.
 */
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using Obtero.Models.Data;
using System.Collections.Generic;
using Obtero.Common;
using System.Collections;
using static Obtero.Const;

public class ComaAnimeBase : BaseScript
{
    public enum AvatarType
    {
        WinTeam,
        LoseTeam,
        Player,
        Npc,
        None,
    }

    /// <summary>
    /// Static, so every panel passes the same value to ui.Shake.
    /// </summary>
    static readonly float _shakeValue = 80f;

    /// <summary>
    /// Reparented under the UI's onomatope root by Initialize, so anything placed here follows the
    /// panel's UI.
    /// </summary>
    [SerializeField]
    protected Transform _onomatopeRoot;
    public ComaController  controller { get; private set; }
    public ComaData data { get; private set; }
    public ComaRoot root { get; private set; }
    public ComaUI ui { get; private set; }

    public RenderTexture renderTexture { get; private set; }

    /// <summary>
    /// Read through the controller on each access, so it reflects whatever game
    /// ComaController.SetUp last stored; before Initialize the controller is null and this throws.
    /// </summary>
    public DuelGameLargeData game { get { return controller.game; } }

    public DuelGameNormalData.RunDifferenceStatus runDifferenceStatus { get { return game.runDifferenceStatus; } }
    /// <summary>
    /// A missing value reads as 0: with game.run null, playerRun is 0 rather than an exception, and
    /// npcRun and score follow the same rule.
    /// </summary>
    public int playerRun { get { return game.run.HasValue ? game.run.Value : 0; } }
    public int npcRun { get { return game.npcRun.HasValue ? game.npcRun.Value : 0; } }
    public int score { get { return game.duelGameScore.HasValue ? game.duelGameScore.Value : 0; } }
    public int? previousRank { get { return game.previousRank; } }
    public int? rank { get { return game.rank; } }
    public ProductEntity reward
    {
        // Null when the game has no NPC team level; otherwise the winner incentive for that event
        // and level comes from the master data.
        get
        {
            return game.npcTeamLevel.HasValue ? MasterDataManager.GetDuelGameWinnerIncentive(game.eventId, game.npcTeamLevel.Value) : null;
        }
    }
    public ProductEntity nextReward
    {
        // Same lookup as reward but keyed by the level after this game, so the two differ when the
        // level changes.
        get
        {
            return game.afterNpcTeamLevel.HasValue ? MasterDataManager.GetDuelGameWinnerIncentive(game.eventId, game.afterNpcTeamLevel.Value) : null;
        }
    }
    /// <summary>
    /// Every avatar handed out by this panel, including mob and cutie ones; Format walks it to
    /// return them to the pool.
    /// </summary>
    protected List<BaseAvatarAnimation> avatars = new List<BaseAvatarAnimation>();
    /// <summary>
    /// Only adjusters of avatars from the controller-backed GetAvatar overloads; mob and cutie
    /// avatars never enter this list.
    /// </summary>
    private List<RenderQueueAdjuster> _adjusters = new List<RenderQueueAdjuster>();

    /// <summary>
    /// Derived panels override this to ask for asset loading before playback; the base needs none.
    /// </summary>
    public virtual bool isPreLoadAsset { get { return false; } }

    /// <summary>
    /// Stores the collaborators every other member depends on; the render texture is held from here
    /// on and freed by ReleaseRenderTexture.
    /// </summary>
    public void Initialize(ComaController controller, ComaData data, ComaRoot root, ComaUI ui, RenderTexture renderTexture)
    {
        this.controller = controller;
        this.data = data;
        this.root = root;
        this.ui = ui;
        this.renderTexture = renderTexture;

        // Snaps the panel to its parent's origin.
        transform.localPosition = Vector3.zero;
        SetOnomatopeRoot(ui.onomatopeRoot);
    }

    public void SlideIn(SlideObject.OnComplete slideComplete)
    {
        ui.SlideIn(slideComplete);
    }

    public void Shake(System.Action motionComplete)
    {
        ui.Shake(_shakeValue, motionComplete);
    }

    /// <summary>
    /// Maps the combined AvatarType onto the controller's TeamSide or TeamType overloads; None, or
    /// any unlisted value, falls through to the position-only overload, which lets the controller
    /// choose the side by its usage ratio.
    /// </summary>
    public virtual BaseAvatarAnimation GetAvatar(AvatarType type, FieldingPositionType positionType)
    {
        switch(type)
        {
            case ComaAnimeBase.AvatarType.WinTeam:
                return GetAvatar(ComaController.TeamSide.WinTeam, positionType);
            case ComaAnimeBase.AvatarType.LoseTeam:
                return GetAvatar(ComaController.TeamSide.LoseTeam, positionType);
            case ComaAnimeBase.AvatarType.Player:
                return GetAvatar(ComaController.TeamType.Player, positionType);
            case ComaAnimeBase.AvatarType.Npc:
                return GetAvatar(ComaController.TeamType.Npc, positionType);
        }

        return GetAvatar(positionType);
    }
    /// <summary>
    /// Same mapping with a 1-based ranking; for None the ranking is dropped and the position-only
    /// overload picks the avatar by ratio instead.
    /// </summary>
    public virtual BaseAvatarAnimation GetAvatar(AvatarType type, FieldingPositionType positionType, int ranking)
    {
        switch (type)
        {
            case ComaAnimeBase.AvatarType.WinTeam:
                return GetAvatar(ComaController.TeamSide.WinTeam, positionType, ranking);
            case ComaAnimeBase.AvatarType.LoseTeam:
                return GetAvatar(ComaController.TeamSide.LoseTeam, positionType, ranking);
            case ComaAnimeBase.AvatarType.Player:
                return GetAvatar(ComaController.TeamType.Player, positionType, ranking);
            case ComaAnimeBase.AvatarType.Npc:
                return GetAvatar(ComaController.TeamType.Npc, positionType, ranking);
        }

        return GetAvatar(positionType);
    }

    public virtual BaseAvatarAnimation GetAvatar(ComaController.TeamType teamType, FieldingPositionType positionType)
    {
        // Each controller-backed overload repeats these steps: build the avatar, register its
        // adjuster with the camera, and track it for Format.
        var baseAvatar = controller.GetAvatar(teamType, positionType);
        SetAdjuster(baseAvatar);

        avatars.Add(baseAvatar);
        return baseAvatar;
    }

    public virtual BaseAvatarAnimation GetAvatar(ComaController.TeamType teamType, FieldingPositionType positionType, int ranking)
    {
        var baseAvatar = controller.GetAvatar(teamType, positionType, ranking);
        SetAdjuster(baseAvatar);

        avatars.Add(baseAvatar);
        return baseAvatar;
    }

    public virtual BaseAvatarAnimation GetAvatar(ComaController.TeamSide teamSide, FieldingPositionType positionType, int ranking)
    {
        var baseAvatar = controller.GetAvatar(teamSide, positionType, ranking);
        SetAdjuster(baseAvatar);

        avatars.Add(baseAvatar);
        return baseAvatar;
    }

    public virtual BaseAvatarAnimation GetAvatar(ComaController.TeamSide teamSide, FieldingPositionType positionType)
    {
        var baseAvatar = controller.GetAvatar(teamSide, positionType);
        SetAdjuster(baseAvatar);

        avatars.Add(baseAvatar);
        return baseAvatar;
    }

    public virtual BaseAvatarAnimation GetAvatar(FieldingPositionType positionType = FieldingPositionType.Fielder)
    {
        var baseAvatar = controller.GetAvatar(positionType);
        SetAdjuster(baseAvatar);

        avatars.Add(baseAvatar);
        return baseAvatar;
    }

    /// <summary>
    /// Registers with the camera and keeps its own copy, since StopCamera needs the list to
    /// unregister exactly these adjusters.
    /// </summary>
    private void SetAdjuster(BaseAvatarAnimation avatar)
    {
        var adjuster = avatar.renderQueueAdjuster;
        AddRenderQueueAdjuster(adjuster);
        _adjusters.Add(adjuster);
    }

    private void AddRenderQueueAdjuster(RenderQueueAdjuster adjuster)
    {
        root.comaCamara.AddRenderQueueAdjuster(adjuster);
    }

    /// <summary>
    /// Disables the camera and unregisters this panel's adjusters only while the camera object
    /// still exists; the list is cleared in every case, so a second call does nothing.
    /// </summary>
    public void StopCamera()
    {
        if (root.comaCamara != null && !root.comaCamara.isDestroiedObject)
        {
            root.comaCamara.camera.enabled = false;

            foreach (var adjuster in _adjusters)
            {
                root.comaCamara.RemoveRenderQueueAdjuster(adjuster);
            }
        }

        _adjusters.Clear();
    }

    /// <summary>
    /// Pooled mob avatars skip adjuster registration; they are only moved onto this panel's layer
    /// and tracked for Format.
    /// </summary>
    public virtual BaseAvatarAnimation GetMobAvatar()
    {
        var animation = Singleton<PoolingManager>.Instance.GetPoolingObject<MobAvatarAnimation>();

        var avatar = (BaseAvatarAnimation)animation;
        NGUITools.SetLayer(avatar.gameObject, gameObject.layer);
        avatars.Add(avatar);
        return avatar;
    }

    public virtual BaseAvatarAnimation GetCutieAvatar()
    {
        var avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();

        NGUITools.SetLayer(avatar.gameObject, gameObject.layer);
        avatars.Add(avatar);
        return avatar;
    }


    /// <summary>
    /// Turns the panel camera on; StopCamera turns it off again.
    /// </summary>
    public virtual void SetUp()
    {
        root.comaCamara.camera.enabled = true;
    }
    /// <summary>
    /// Runs on this component, so the coroutine stops if the panel object is deactivated or
    /// destroyed.
    /// </summary>
    public virtual Coroutine LoadAsset() { return StartCoroutine(CoLoadAsset()); }
    protected virtual IEnumerator CoLoadAsset()
    {
        yield return 0;
    }
    public virtual Coroutine Play() { return StartCoroutine(CoPlay()); }
    protected virtual IEnumerator CoPlay()
    {
        yield return 0;
    }

    /// <summary>
    /// Reparents the onomatope root and resets its local position and scale so it sits exactly at
    /// the new parent's origin.
    /// </summary>
    public void SetOnomatopeRoot(Transform parent)
    {
        _onomatopeRoot.parent = parent;
        _onomatopeRoot.localPosition = Vector3.zero;
        _onomatopeRoot.localScale = Vector3.one;
    }

    /// <summary>
    /// Ties the avatar's render-queue adjuster to the widget it must sort against, then seats the
    /// avatar at the container's origin with unit scale.
    /// </summary>
    protected void SetAvatarContainer(BaseAvatarAnimation avatar, UIWidget target, Transform container)
    {
        avatar.renderQueueAdjuster.targetWidget = target;
        avatar.transform.parent = container;
        avatar.transform.localPosition = Vector3.zero;
        avatar.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Takes the name from both animation enums so one call works for either avatar kind; the two
    /// must share a spelling, and the player name is the one played.
    /// </summary>
    protected void PlayAnimation(BaseAvatarAnimation avatar, PlayerAvatarAnimation.AnimationName pName, NpcAvatarAnimation.AnimationName nName)
    {
        avatar.Play(isExistAnimationName(pName, nName));
    }


    private string isExistAnimationName(PlayerAvatarAnimation.AnimationName pName, NpcAvatarAnimation.AnimationName nName)
    {
        // Only the spelling is compared; on a mismatch an error is logged but the player name is
        // still returned, so playback goes on.
        if (pName.ToString() != nName.ToString())
        {
            Debug.LogError(pName.ToString() + "的PlayerAvatarAnimation與NpcAvatarAnimation的指定動畫錯誤");
        }
        return pName.ToString();
    }

    public override void Format()
    {
        // Null or destroyed entries are skipped; live ones go back to layer 0, drop their bone
        // animation and return to the pool.
        foreach(var avatar in avatars)
        {
            if (avatar != null && !avatar.isDestroiedObject)
            {
                NGUITools.SetLayer(avatar.gameObject, 0);

                avatar.ReleaseBoneAnimation();
                Singleton<PoolingManager>.Instance.ReleasePoolingObject<BaseAvatarAnimation>(avatar);
            }
        }

        avatars.Clear();
        // Clearing here means a later StopCamera has no adjusters left to unregister from the
        // camera.
        _adjusters.Clear();

        ReleaseRenderTexture();

        base.Format();
    }

    /// <summary>
    /// The texture is released first because ReleaseRenderTexture reaches through ui and root,
    /// which are destroyed next.
    /// </summary>
    public void Release()
    {
        ReleaseRenderTexture();

        if (!root.isDestroiedObject)
        {
            Destroy(root.gameObject);
        }

        if (!ui.isDestroiedObject)
        {
            Destroy(ui.gameObject);
        }

        // Runs after the destroys; it clears the adjuster list whether or not the camera is still
        // reachable.
        StopCamera();
    }

    public void ReleaseRenderTexture()
    {
        // Detaches the texture from the UI and camera before freeing it, then nulls the field so
        // repeat calls, as from Format followed by Release, do nothing.
        if (renderTexture != null)
        {
            ui.texture.mainTexture = null;
            root.comaCamara.SetRenderTexture(null);

            renderTexture.Release();
            Destroy(renderTexture);
            renderTexture = null;
        }
    }
}
