/*
 * Picker for a pitcher's wish position, made of one cell per position. Awake creates the cells,
 * Init sends their taps to OnTapCell, and Format unhooks the cells and clears the highlight. A tap
 * highlights that cell and reports its position through the base class.
 */
using UnityEngine;

using static Obtero.Const;

/// <summary>
/// 希望ポジション（投手）選択画面.
/// </summary>
public class OrderWishPositionChoiceViewPitcher : OrderWishPositionChoiceViewBase {
    // ======================================.
    #region [public method]; 
    // ======================================.
    public override void Awake() {
        base.Awake();
        // The scene file held a cell for each of a pitcher's positions.
        WishPosition[] positions = { WishPosition.Starter, WishPosition.Relief, WishPosition.Closer };
        // The created cells replace the serialized array, so Init and Format loop over exactly
        // these three cells.
        _cells = new OrderWishPositionChoiceViewPitcherCell[positions.Length];
        for( int i = 0; i < positions.Length; i++ ) {
            _cells[i] = OrderWishPositionChoiceViewPitcherCell.Create( transform, positions[i] );
        }
    }

    public override void Init() {
        base.Init();
        // コールバックを設定.
        foreach( var cell in _cells ) {
            cell.onTapCell = OnTapCell;
        }
    }

    public override void Format() {
        // コールバックを消しておく（あれば）.
        foreach( var cell in _cells ) {
            cell.onTapCell = null;
        }

        // Format also clears the highlight, so the picker starts unselected when it is set up
        // again.
        ResetChoice();

        base.Format();
    }

    /// <summary>
    /// セルがタップされた時.
    /// </summary>
    private void OnTapCell( OrderWishPositionChoiceViewPitcherCell cell, WishPosition position ) {
        // The tapped cell becomes current, so ResetChoice knows which highlight to clear.
        _currentCell = cell;
        _currentCell.UpdateViewChoice( true ); // 選択状態をセット.
        OnChoice( position ); // Delegate.
    }

    /// <summary>
    /// 選択状態をリセット.
    /// </summary>
    public override void ResetChoice() {
        // When no cell is chosen this does nothing.
        if( _currentCell != null ) {
            _currentCell.UpdateViewChoice( false );
            _currentCell = null;
        }
    }
    #endregion // [public method].

    // ======================================.
    #region [private field]; 
    // ======================================.
    [SerializeField] private OrderWishPositionChoiceViewPitcherCell[] _cells;
    private OrderWishPositionChoiceViewPitcherCell _currentCell;
    #endregion // [private field];

}
