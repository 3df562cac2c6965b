using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Input input.
/// </summary>
public class UIInputCustom : UIInput {

    /// <summary>
    /// 選択されたときのイベント
    /// </summary>
    public List<EventDelegate> onSelect = new List<EventDelegate>();

    /// <summary>
    /// 選択解除されたときのイベント
    /// </summary>
    public List<EventDelegate> onDeselect = new List<EventDelegate>();

    public static TouchScreenKeyboard touchScreenKeyboard { get { return null; } }

    /// <summary>
    /// 選択状態にする
    /// </summary>
    public void Select() {
        // Select and Deselect go through OnSelect, so the custom events also fire for changes made
        // from code.
        OnSelect( true );
    }

    /// <summary>
    /// 非選択状態にする
    /// </summary>
    public void Deselect() {
        OnSelect( false );
    }

    /// <summary>
    /// 選択状態が変更されたときに呼び出される
    /// </summary>
    /// <param name="isSelected">If set to <c>true</c> is selected.</param>
    protected override void OnSelect( bool isSelected ) {
        // Custom listeners run before base.OnSelect, so they see the state before NGUI's own
        // selection handling.
        if ( isSelected ) {
            EventDelegate.Execute( onSelect );
        }
        else {
            EventDelegate.Execute( onDeselect );
        }
        base.OnSelect( isSelected );
    }
}
