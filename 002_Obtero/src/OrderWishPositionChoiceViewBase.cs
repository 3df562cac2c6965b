/*
 * Base for the wish-position pickers. Subclasses call OnChoice when the player picks a position,
 * and OnChoice forwards that position to the delegate stored by Setup. Each subclass supplies its
 * own ResetChoice to clear its highlight.
 */
using UnityEngine;

using Beltelio.Scene;

/// <summary>
/// 希望したいポジションを選択する View.
/// 各ポジション View が継承.
/// </summary>
public abstract class OrderWishPositionChoiceViewBase : BaseScript {

    public delegate void ChoiceDelegate( Obtero.Const.WishPosition position );

    // ======================================. 
    #region [public method]; 
    // ======================================.
    /// <summary>
    /// 初期化.
    /// </summary>
    public virtual void Setup( ChoiceDelegate onChoice ) {
        // An override of Setup must still store the callback here, or OnChoice reports nothing.
        _onChoice = onChoice;
    }

    /// <summary>
    /// 選択してある状態を消す.
    /// </summary>
    public abstract void ResetChoice();
    #endregion // [public method].

    // ======================================. 
    #region [protected method]; 
    // ======================================.
    /// <summary>
    /// 選択された時.
    /// </summary>
    protected void OnChoice( Obtero.Const.WishPosition position ) {
        // Before Setup has stored a callback, a choice is dropped without notice.
        if( _onChoice != null ) {
            _onChoice( position );
        }
    }
    #endregion [protected method];

    // ======================================.
    #region [private field].
    // ======================================.
    private ChoiceDelegate _onChoice;
    #endregion // [private field].

}
