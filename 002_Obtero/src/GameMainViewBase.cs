/*
 * A base for game main views. Initialize stores the owning GameMainScene, switches serialized
 * object lists on and off, and moves the avatars of both sides under their team container roots.
 * The selected game's inning type decides the sides: its avatars go under the my-team root and the
 * reversed type's avatars under the enemy root. Every avatar lookup forwards to the stored scene,
 * so Initialize must run before any of them. Startup is an empty hook for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Models.Data;

public class GameMainViewBase : GameMainContent
{
    /// <summary>
    /// Set active by Initialize; null entries are skipped.
    /// </summary>
    [SerializeField] private List<GameObject> _activeItems;
    /// <summary>
    /// Set inactive by Initialize, after _activeItems, so an object in both lists ends up inactive;
    /// null entries are skipped.
    /// </summary>
    [SerializeField] private List<GameObject> _deactiveItems;

    public GameMainScene mainScene
    {
        get
        {
            return _mainScene;
        }
    }

    /// <summary>
    /// Null until Initialize assigns it; the GetAvatar and GetAvatarDictinary members dereference
    /// it.
    /// </summary>
    protected GameMainScene _mainScene;

    [SerializeField]
    protected UIWidget _avatarContainer;
    [SerializeField]
    protected Transform _myTeamContainerRoot;
    [SerializeField]
    protected Transform _enemyTeamContainerRoot;

    public Transform myTeamContainerRoot
    {
        get
        {
            return _myTeamContainerRoot;
        }
    }

    /// <summary>The scene root a part of the view holds: the game view it sits in, where the scene file pointed it there.</summary>
    public static GameMainViewBase Around(GameMainViewBase sceneRoot, Component part)
    {
        // The type test is exact, so any subclass instance is returned unchanged. A plain
        // GameMainViewBase defers to the nearest GameMainViewBase found from part's own object
        // upward.
        return sceneRoot.GetType() == typeof(GameMainViewBase) ? part.GetComponentInParent<GameMainViewBase>() : sceneRoot;
    }

    public virtual void Initialize(GameMainScene mainScene, System.Action onComplete)
    {
        _mainScene = mainScene;

        for (int i = 0; i < _activeItems.Count; i++)
        {
            if (_activeItems[i] != null)
            {
                _activeItems[i].SetActive(true);
            }
        }

        for (int i = 0; i < _deactiveItems.Count; i++)
        {
            if (_deactiveItems[i] != null)
            {
                _deactiveItems[i].SetActive(false);
            }
        }

        InitializeAvatarParent();
    }

    protected void InitializeAvatarParent()
    {
        GameState.GameDetailData detailData = GameServiceGenerated.New().GetSelectedGameDetail();
        //先攻側のアバターを初期化
        Dictionary<long, PlayerAvatarAnimation> sAvatarDic = GetAvatarDictinary(detailData.identityGameInningType);
        if(sAvatarDic != null)
        {
            foreach (PlayerAvatarAnimation avatar in sAvatarDic.Values)
            {
                // Both sides get the same placement: local x of -600 under their root, unit scale,
                // zero rotation, and render ordering tied to _avatarContainer.
                avatar.gameObject.transform.parent = _myTeamContainerRoot.transform;
                avatar.gameObject.transform.localPosition = new Vector3(-600f, 0f, 0f);
                avatar.gameObject.transform.localScale = Vector3.one;
                avatar.gameObject.transform.localEulerAngles = Vector3.zero;
                avatar.renderQueueAdjuster.targetWidget = _avatarContainer;
                avatar.ReleaseBoneAnimation();
            }
        }

        //後攻側のアバターを初期化
        Dictionary<long, PlayerAvatarAnimation> cAvatarDic = GetAvatarDictinary(detailData.identityGameInningType.Reverse());
        if (cAvatarDic != null)
        {
            foreach (PlayerAvatarAnimation avatar in cAvatarDic.Values)
            {
                avatar.gameObject.transform.parent = _enemyTeamContainerRoot.transform;
                avatar.gameObject.transform.localPosition = new Vector3(-600f, 0f, 0f);
                avatar.gameObject.transform.localScale = Vector3.one;
                avatar.gameObject.transform.localEulerAngles = Vector3.zero;
                avatar.renderQueueAdjuster.targetWidget = _avatarContainer;
                avatar.ReleaseBoneAnimation();
            }
        }
    }

    public virtual void Startup(System.Action onComplete)
    {
    }

    public virtual PlayerAvatarAnimation GetAvatar(long id)
    {
        // All four lookups forward to _mainScene, so calling them before Initialize fails on a
        // null scene.
        return _mainScene.GetAvatar(id);
    }

    public virtual PlayerAvatarAnimation GetAvatar(GameInningType type, long id)
    {
        return _mainScene.GetAvatar(type, id);
    }

    public virtual Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary()
    {
        return _mainScene.GetAvatarDictinary();
    }

    public virtual Dictionary<long, PlayerAvatarAnimation> GetAvatarDictinary(GameInningType type)
    {
        return _mainScene.GetAvatarDictinary(type);
    }
}
