/*
 * One tappable row in the pitcher picker, built from a Resources prefab and tied to one wish
 * position. Create also adds a button message so clicks call OnTapCell, which passes the cell and
 * its position to onTapCell. Init draws the position's icon with its localized name and
 * explanation, and starts the cell unselected.
 */
using UnityEngine;

using Beltelio.Scene;
using static Obtero.Const;
using Beltelio.Util;

/// <summary>
/// 投手希望ポジション選択のセル.
/// </summary>
public class OrderWishPositionChoiceViewPitcherCell : BaseScript {
    public delegate void OnTapCellDelegate( OrderWishPositionChoiceViewPitcherCell cell, WishPosition position );

    [SerializeField] private WishPosition _position = WishPosition.None;
    [SerializeField] private UISprite _backgroundSprite;
    [SerializeField] private UISprite _positionIconSprite;
    [SerializeField] private UILabel _positionNameLabel;
    [SerializeField] private UILabel _explanationLabel;

    public OnTapCellDelegate onTapCell;

    // ======================================.
    #region [public method].
    // ======================================.
    // The scene file filled each cell's position and wired its tap.
    public static OrderWishPositionChoiceViewPitcherCell Create( Transform parent, WishPosition position ) {
        // The prefab is loaded by name from Resources; the object name includes the position, for
        // example "_cell" followed by the enum name.
        var cell = Instantiate( Resources.Load<OrderWishPositionChoiceViewPitcherCell>( "OrderWishPositionChoiceViewPitcherCell" ), parent );
        cell.name = "_cell" + position; cell._position = position;
        UIButtonMessage m = cell.gameObject.AddComponent<UIButtonMessage>(); m.target = cell.gameObject; m.functionName = "OnTapCell";
        return cell;
    }

    public override void Init() {
        base.Init();
        ShowWishPosition();
    }

    #endregion // [public method].

    // ======================================.
    #region [private method];
    // ======================================.
    /// <summary>
    /// 自分の受注希望先を表示する.
    /// </summary>    
    private void ShowWishPosition() { 
        _positionIconSprite.spriteName = SpriteNameUtil.GetWishPositionIconSpriteName( _position );
        _positionIconSprite.MakePixelPerfect();

        // The snake-case enum name builds both localization keys, so each position needs a name
        // key and an explanation key.
        var typeName = StringUtil.CamelToSnake( _position.ToString() );

        var name = string.Format("position_name_jpn_{0}", typeName);
        _positionNameLabel.text = Localization.instance.Get( name );

        var explanation = string.Format("position_exposition_{0}", typeName);
        _explanationLabel.text = Localization.instance.Get( explanation );

        // Every Init resets the background to unselected.
        UpdateViewChoice( false );
    }

    /// <summary>
    /// View を選択状態かどうかに更新.
    /// </summary>
    public void UpdateViewChoice( bool isChoice ) {
        _backgroundSprite.spriteName = isChoice ? "order_list_bg_yellow" : "order_list_bg";
    }
    #endregion // [private method].

    /// <summary>
    /// タップされた.
    /// </summary>
    private void OnTapCell() {
        // A tap with no handler set does nothing.
        if( onTapCell != null ) {
            onTapCell( this, _position );
        }
    }
}
