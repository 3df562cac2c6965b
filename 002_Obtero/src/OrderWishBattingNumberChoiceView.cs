/*
 * Builds a scrolling list of batting-number choices for one league and reports the row the player
 * taps. Setup fetches the league's conditions, sorts them by batting number and puts a null entry
 * first for the unselected row. It then gives each row its data and a tap callback that leads to
 * OnTapItem. The view keeps at most one highlighted row in _currentItem: OnTapItem clears the old
 * highlight through ResetChoice, highlights the new row and passes that row's data to the delegate
 * given to Setup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Beltelio.Scene;

using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// 希望するオーダー番号選択画面のView.
/// </summary>
public class OrderWishBattingNumberChoiceView : BaseScript {
    /// <summary>
    /// Receives the chosen condition, or null when the unselected row was tapped.
    /// </summary>
    public delegate void ChoiceDelegate( BattingNumberConditionData data );

    [SerializeField] private ScrollViewListContainer _listContainer;
    [SerializeField] private OrderWishBattingNumberChoiceViewListItem _itemPrefab;

    // ======================================.
    #region [public method];
    // ======================================.
    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Setup( ChoiceDelegate onChoice, int leagueId, FieldingPositionType position, AbilityEntity ability ) {
        // データ取得.
        List<BattingNumberConditionData> battingNumberConditionDataList = MasterDataManager.GetBattingNumberConditions( leagueId );
        // バッティング順に並び変え.
        battingNumberConditionDataList.Sort( ( a, b ) => {
            // Sorts in ascending order by subtraction; for batting numbers 3 and 1 this returns 2,
            // so 1 sorts first.
            return a.battingNumber - b.battingNumber;
        } );
        // 空選択のデータを先頭に追加.
        battingNumberConditionDataList.Insert( 0, null );
        // データからリスト構築.
        List<IScrollViewListContainerItem> itemList = new List<IScrollViewListContainerItem>();
        foreach( var data in battingNumberConditionDataList ) {
            // The returned object is cast to the list item type, so the container must hand back
            // an instance built from _itemPrefab.
            var item = (OrderWishBattingNumberChoiceViewListItem)_listContainer.GetListItemObject( _itemPrefab );
            // Each row is named by its batting number (0: unselected), so that a tap can name it.
            item.name = "_battingNumber" + ( data != null ? data.battingNumber : 0 );
            // Every row, the null one included, gets the same position and ability, so each row
            // can check its own conditions against them.
            item.SetUp( data, position, ability,
                (item2)=>{ OnTapItem( item2 ); } );
            itemList.Add( item );
        }
        // 作成したリストを表示領域へ登録.
        _listContainer.Set( itemList );
        // Layout is refreshed after Set so the new rows are placed before the scroll position is
        // reset.
        _listContainer.Reposition();
        _listContainer.ResetScrollView();

        // The callback is stored only after the list is built; until then _onChoice may be null
        // and a tap is not reported.
        _onChoice = onChoice;
    }

    /// <summary>
    /// 選択を解除する.
    /// 画面には何も表示されていない状態となる.
    /// </summary>
    public void ResetChoice() {
        // With no row chosen this does nothing.
        if( _currentItem != null ) {
            _currentItem.UpdateViewChoice( false );
            _currentItem = null;
        }
    }

    /// <summary>
    /// View のリセット.
    /// </summary>
    public void ResetView() {
        ResetChoice();
    }
    #endregion // [public method].

    // ======================================.
    #region [private method].
    // ======================================.
    /// <summary>
    /// リストアイテムのタップ callback.
    /// </summary>
    private void OnTapItem( OrderWishBattingNumberChoiceViewListItem item ) {
        // The previous item is un-highlighted before the tapped item is highlighted.
        ResetChoice();
        _currentItem = item;
        _currentItem.UpdateViewChoice( true );
        if( _onChoice != null ) {
            // Rows whose conditions fail are still chosen and reported here; their gray cover only
            // changes how they look.
            _onChoice( _currentItem.GetBattingNumberConditionData() );
        }
    }
    #endregion // [private method];

    // ======================================.
    #region [private field];
    // ======================================.
    private ChoiceDelegate _onChoice;
    /// <summary>
    /// The highlighted row, or null when no row is chosen.
    /// </summary>
    OrderWishBattingNumberChoiceViewListItem _currentItem;
    #endregion // [private field];
}
