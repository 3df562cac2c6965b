/*
 * Base for the mini-game's avatar groups. It takes avatars from a shared pool and places them in
 * containers, and it records the transforms of the group and its containers so Reset can restore
 * them. Subclasses must call SetDefaultPosition with their containers before Reset is used, and
 * they call SetupComplete when their setup ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGameAvatar : Beltelio.Scene.BaseScript {

    public delegate void OnComplete();

    [SerializeField]
    protected Animation _animation;
    [SerializeField]
    private UIWidget _depthTarget;
    [SerializeField]
    protected PlayerAvatarAnimation _playerAvatarPrefab;
    [SerializeField]
    protected NpcAvatarAnimation _npcAvatarPrefab;

    private Transform[] _containers;
    private List<Vector3> _defaultAvatarPositions;
    private List<Vector3> _defaultAvatarScales;
    private Vector3 _defaultPosition;
    private Vector3 _defaultScale;
    private Quaternion _defaultRotation;
    private OnComplete _onSetupComplete;

    #region Accessor

    public bool isPlaying {
        get { return _animation.isPlaying; }
    }

    #endregion

    #region Public

    public virtual void Setup(OnComplete onSetupComplete) {
        _onSetupComplete = onSetupComplete;
    }

    protected virtual void SetupComplete() {
        if (_onSetupComplete != null) {
            _onSetupComplete();
        }
    }

    /// <summary>
    /// The pool for T is registered with this prefab on first use and reused on later calls. Each
    /// avatar taken is parented to the container and drawn in the depth order of _depthTarget. It
    /// is also given unit scale at the container's origin, so placement from earlier use does not
    /// carry over.
    /// </summary>
    protected T SetAvatar<T>(T prefab, Transform container) where T : BaseAvatarAnimation {
        if (!Beltelio.Singleton<PoolingManager>.Instance.IsPooling<T>()) {
            Beltelio.Singleton<PoolingManager>.Instance.
                AddPoolingObject<T>(prefab, 1,
                                    PoolingManager.ShortageBehaviour.Add, true);
        }

        T avatar = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<T>();
        avatar.transform.parent = container;
        avatar.renderQueueAdjuster.targetWidget = _depthTarget;
        avatar.gameObject.SetActive(true);
        avatar.transform.localScale = Vector3.one;
        avatar.transform.localPosition = Vector3.zero;

        return avatar;
    }

    /// <summary>
    /// The two recorded lists are index-aligned with the containers array, and Reset relies on that
    /// alignment.
    /// </summary>
    protected void SetDefaultPosition(Transform[] containers) {
        base.Awake();

        _defaultPosition = this.transform.localPosition;
        _defaultScale = this.transform.localScale;
        _defaultRotation = this.transform.localRotation;
        _containers = containers;
        _defaultAvatarPositions = new List<Vector3>();
        _defaultAvatarScales = new List<Vector3>();

        for (int i = 0; i < _containers.Length; i++) {
            _defaultAvatarPositions.Add(_containers[i].transform.localPosition);
            _defaultAvatarScales.Add(_containers[i].transform.localScale);
        }
    }

    public virtual void PlaySpecialItemEffect() {
    }

    public virtual void StopSpecialItemEffect() {
    }

    public virtual void ShowWin() {
    }

    /// <summary>
    /// Needs SetDefaultPosition to have run, since it walks the containers array and the lists
    /// recorded there. Container positions and scales come back, but container rotations were never
    /// recorded.
    /// </summary>
    public virtual void Reset() {
        this.transform.localPosition = _defaultPosition;
        this.transform.localScale = _defaultScale;
        this.transform.localRotation = _defaultRotation;

        for (int i = 0; i < _containers.Length; i++) {
            _containers[i].transform.localPosition = _defaultAvatarPositions[i];
            _containers[i].transform.localScale = _defaultAvatarScales[i];
        }
    }

    #endregion
}
