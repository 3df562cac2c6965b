/*
 * Handles a long press. Pressing schedules Send after pressTime seconds, and releasing or dragging
 * out cancels it. Send calls functionName on target, or on this object if target is unset. Unless
 * isClickEnable is set, Send also disables this object's click-triggered UIButtonMessage
 * components so the release is not also a click. With canRepeat, Send reschedules itself while the
 * button is held.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UIボタン長押し用
/// </summary>
public class UIPressButtonMessage : MonoBehaviour {

    public GameObject target;
    public string functionName;
    public float pressTime = 0.6f;

    /// <summary>
    /// クリック有効化してあるか?
    /// </summary>
    public bool isClickEnable;

    /// <summary>
    /// 繰り返し可能か?
    /// </summary>
    public bool canRepeat;

    void OnPress( bool isPressed ) {
        if ( isPressed ) {
            Invoke( "Send", pressTime );
        }
        else {
            CancelSend();
        }
    }

    void OnDragOut( GameObject obj ) {
        CancelSend();
    }

    /// <summary>
    /// フレーム終了後にクリックを有効に戻す
    /// </summary>
    IEnumerator CoResetClick() {
        // Waiting for the end of the frame lets the release's click pass while the click
        // components are still disabled.
        yield return new WaitForEndOfFrame();

        if ( !isClickEnable ) {
            SetClickEnable( true );
        }
    }

    void SetClickEnable( bool isEnable ) {
        UIButtonMessage[] comps = gameObject.GetComponents<UIButtonMessage>();
        foreach ( var comp in comps ) {
            if ( comp.trigger == UIButtonMessage.Trigger.OnClick ) {
                comp.enabled = isEnable;
            }
        }
    }

    void CancelSend() {
        CancelInvoke( "Send" );
        StartCoroutine( CoResetClick() );
    }

    /// <summary>
    /// メッセージセンド
    /// </summary>
    void Send() {
        if ( string.IsNullOrEmpty( functionName ) )
            return;

        if ( target == null ) {
            target = gameObject;
        }
        target.SendMessage(
            functionName
            , gameObject
            , SendMessageOptions.DontRequireReceiver
        );

        if ( !isClickEnable ) {
            SetClickEnable( false );
        }

        if ( canRepeat ) {
            Invoke( "Send", pressTime );
        }
    }
}
