/*
 * Lets the player drag the board camera and can move it back to a given position. Setup links the
 * camera's UIDraggableCamera, added with no drag effect if missing, to the serialized
 * UIDragCamera. Setup must run before EnableDrag, which switches the dragger, the camera component
 * and this collider on or off together. A drag during a reset tween completes the tween at once.
 */
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Sets up NGUI camera dragging for the board and tweens the camera back to a given position.
/// </summary>
// The scroller carried the BoxCollider that receives the board's drags.
[RequireComponent(typeof(BoxCollider))]
public class PracticeStageScroller : MonoBehaviour {
    [SerializeField]
    private UIDragCamera _cameraDragger = null;

    private UIDraggableCamera _draggableCamera = null;
    private Transform _practiceCamera = null;
    private OnComplete _onResetPositionComplete = null;
    private bool _isEnable = false;
    private Tweener _resetingTweener;

    public delegate void OnComplete();
    public delegate void OnScroller();

    public event OnScroller onScroller;

    #region public method

    public void Setup(Camera practiceCamera) {
        _practiceCamera = practiceCamera.transform;
        _draggableCamera = practiceCamera.GetComponent<UIDraggableCamera>();
        if (_draggableCamera == null) {
            _draggableCamera = practiceCamera.gameObject.AddComponent<UIDraggableCamera>();
            _draggableCamera.dragEffect = UIDragObject.DragEffect.None;
        }
        _cameraDragger.draggableCamera = _draggableCamera;
        _draggableCamera.rootForBounds = _cameraDragger.transform;
    }

    /// <summary>
    /// _isEnable also decides whether drags raise onScroller.
    /// </summary>
    public void EnableDrag(bool isEnable) {
        if (_draggableCamera != null) {
            _isEnable = isEnable;
            _cameraDragger.enabled = isEnable;
            _draggableCamera.enabled = isEnable;
            GetComponent<Collider>().enabled = isEnable;
        } else {
            Debug.LogWarning("You must call \"Setup()\" function before!");
        }
    }

    /// <summary>
    /// Only the latest onComplete is kept. The camera's SpringPosition is disabled before a 0.3
    /// second ease-out-cubic tween moves the local position.
    /// </summary>
    public void ResetMapPosition(Vector3 position, OnComplete onComplete) {
        _onResetPositionComplete = onComplete;
        SpringPosition springPosition = _practiceCamera.GetComponent<SpringPosition>();
        if (springPosition != null) {
            springPosition.enabled = false;
        }

        // DOTweenはこのコールバックの後にSpringPositionで位置調整するので使えなかった（DOTweenだと移動量に比例してHidePratice記載のupdateリストに追加するのでSpringPositionの後になる）
        _resetingTweener = HOTween.To(_practiceCamera.transform, 0.3f, new TweenParms().Prop("localPosition", position).Ease(EaseType.EaseOutCubic).OnComplete(OnResetPositionComplete));
    }
    #endregion

    #region private method

    /// <summary>
    /// Clears the tweener, then runs the callback once and drops it.
    /// </summary>
    private void OnResetPositionComplete() {
        _resetingTweener = null;
        if (_onResetPositionComplete != null) {
            _onResetPositionComplete();
            _onResetPositionComplete = null;
        }
    }

    /// <summary>
    /// NGUI sends OnDrag to the object whose collider got the drag. The event is raised only while
    /// dragging is enabled, but a running reset tween is completed either way.
    /// </summary>
    private void OnDrag(Vector2 delta) {
        if (_isEnable && onScroller != null) {
            onScroller();
        }
        // 途中キャンセル用
        if (_resetingTweener != null) {
            HOTween.Complete(_resetingTweener);
        }
    }
    #endregion
}
