/*
 * Forwards a button click as a SendMessage only when the NGUI UIScrollView containing it had zero
 * momentum both when pressed and when clicked. This keeps a drag release from acting as a click.
 */
using UnityEngine;

/// <summary>
/// スクロールビューのドラック操作とボタンのクリック操作の競合対策用
/// クリックした瞬間にスクロールビュー内の移動が完全に止まっていた場合にのみ、想定した動作をするスクリプト
/// </summary>
public class ScrollViewButtonMessage : MonoBehaviour
{
    [SerializeField]
    private GameObject _target;
    [SerializeField]
    private string _functionName;

    private UIScrollView _scrollView;
    private bool _pressedWhileStop;

    private bool IsStopScrollView()
    {
        // The scroll view is looked up once and cached. Without one the result is false, so
        // nothing is ever sent.
        if (_scrollView == null)
        {
            _scrollView = NGUITools.FindInParents<UIScrollView>(this.transform);
        }
        return (_scrollView != null) ? (_scrollView.currentMomentum == Vector3.zero) : false;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _pressedWhileStop = IsStopScrollView();
        }
    }

    private void OnClick()
    {
        // 押した時点でスクロール停止しており、クリックした時点でスクロールが停止していたら処理を発生させる
        if (_pressedWhileStop && IsStopScrollView())
        {
            if (string.IsNullOrEmpty(_functionName))
            {
                return;
            }

            // With no target set, the message goes to this object. The clicked object is passed as
            // the argument, and a missing receiver is not an error.
            if (_target == null)
            {
                _target = this.gameObject;
            }

            _target.SendMessage(_functionName, this.gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
