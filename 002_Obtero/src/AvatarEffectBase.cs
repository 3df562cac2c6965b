/*
 * Makes an effect object follow a player avatar. AttachAvatar stores the avatar and a snap-target
 * parent, copies the avatar's render-queue targets and moves the effect to the avatar. Update then
 * keeps the effect at the avatar's position, and shows the effect root only while the avatar is a
 * direct child of that parent. Reset clears the link and hides the root, and Awake calls Reset, so
 * the effect starts hidden and detached.
 */
using UnityEngine;
using Beltelio.Scene;

public class AvatarEffectBase : BaseScript
{
    public enum Type : int
    {
        Parameter,
        Skill, // スキル中
        RunDirt, // 走り演出(通常)
        RunDirtOver, // 走り演出(多い)
        TripleSkill, // 3Pクリティカルスキル
    }

    [SerializeField] private Transform _effectRoot;
    public Transform effectRoot { get { return _effectRoot; } }
    [SerializeField] private RenderQueueAdjuster _renderQueueAdjuster;
    private Transform _snapTargetParent = null;
    protected PlayerAvatarAnimation _avatar;
    private Transform _cachedTransform;

    public override void Awake()
    {
        base.Awake();
        // This is cached before Reset runs, because Reset writes _cachedTransform.localPosition.
        _cachedTransform = transform;
        // The prefab's effect root was its child.
        if (_effectRoot == null) { _effectRoot = new GameObject("_effectRoot").transform; _effectRoot.SetParent(transform, false); }
        // Reset is virtual, so subclass overrides also run here, during Awake.
        Reset();
    }

    public virtual void AttachAvatar(Transform snapTargetParent, PlayerAvatarAnimation avatar)
    {
        // The root stays hidden until Update sees the avatar parented under snapTargetParent.
        _effectRoot.gameObject.SetActive(false);
        _avatar = avatar;
        if (_renderQueueAdjuster != null)
        {
            _renderQueueAdjuster.targetRenderer = avatar.renderQueueAdjuster.targetRenderer;
            _renderQueueAdjuster.targetWidget = avatar.renderQueueAdjuster.targetWidget;
        }
        _snapTargetParent = snapTargetParent;
        _cachedTransform.position = _avatar.transform.position;
    }

    public virtual void InitWithParam(object param = null)
    {
    }

    private void Update()
    {
        if (null != _avatar) {
            // If no snap parent was given, or the avatar has been moved under another parent, the
            // root is hidden on every frame until the avatar is reparented back.
            if (null != _snapTargetParent && _avatar.transform.parent == _snapTargetParent)
            {
                _cachedTransform.position = _avatar.transform.position;
                if (!_effectRoot.gameObject.activeSelf)
                {
                    _effectRoot.gameObject.SetActive(true);
                }
            }else {
                _effectRoot.gameObject.SetActive(false);
            }
        }
    }

    public virtual void Reset()
    {
        _avatar = null;
        _snapTargetParent = null;
        // Using localPosition puts the detached effect back at its parent's origin.
        _cachedTransform.localPosition = Vector3.zero;
        if (_renderQueueAdjuster != null)
        {
            _renderQueueAdjuster.targetRenderer = null;
            _renderQueueAdjuster.targetWidget = null;
        }
        _effectRoot.gameObject.SetActive(false);
    }
}
