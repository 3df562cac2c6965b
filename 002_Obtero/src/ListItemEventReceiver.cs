/*
 * Lightweight script for list-row children that only need drag forwarding: on Init it finds the
 * enclosing ListContainerBase and links a UIDragScrollView to the nearest parent UIScrollView if
 * that link is unset, and on each press it tells the container a drag may start.
 */
using UnityEngine;
/// <summary>
/// リストアイテムのイベントを受け取る用のクラス。
/// イベントのみが必要なリストアイテムで継承して利用。
/// </summary>
/// <remarks>
/// ListItemBaseとの違いは以下です。
/// ・ClickEventを受け取らない。
/// ・LongClickを受け取らない。
/// ・GameObjectActive時の処理が無い。
/// </remarks>
public class ListItemEventReceiver : Beltelio.Scene.BaseScript
{
    private ListContainerBase _container;

    public override void Init()
    {
        base.Init();
        if (_container == null) {
            _container = NGUITools.FindInParents<ListContainerBase>(gameObject);
        }
        FixScrollView();
    }

    private void FixScrollView()
    {
        var dragScrollView = GetComponent<UIDragScrollView>();
        // Only an empty link is filled, so a scroll view assigned in the prefab is kept.
        if (dragScrollView != null && dragScrollView.scrollView == null) {
            dragScrollView.scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    //--------------------------
    // NGUI event delegate methods
    //--------------------------

    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed && _container != null) {
            _container.DragWillStart();
        }
    }
}
