/*
 * One row of the batting-number list. It shows a condition's icon, name and explanation, or an
 * unselected placeholder when the condition is null, and it reports taps to its owner. SetUp fills
 * the row and combines two checks, the required fielding position and the ability minimums, into
 * one flag that decides whether a gray half-transparent cover is shown. Awake adds a button
 * message so clicks reach OnClickItem, which forwards the row to the delegate given to SetUp. The
 * row also implements the scroll container's item interface, and OnPreDestroyListItem drops its
 * callback and its cached GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Beltelio.Scene;
using Beltelio.Util;

using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// 希望するオーダー番号選択画面のリストアイテム.
/// </summary>
public class OrderWishBattingNumberChoiceViewListItem : BaseScript, IScrollViewListContainerItem {
    /// <summary>
    /// Serializable so the inspector can fill each ability slot's root, icon and label; root turns
    /// the whole slot on or off.
    /// </summary>
    [Serializable]
    public class AbilityCondition {
        public GameObject root { get { return _root; } }
        [SerializeField] private GameObject _root;
        public UISprite icon { get { return _icon; } }
        [SerializeField] private UISprite _icon;
        public UILabel label { get { return _label; } }
        [SerializeField] private UILabel _label;
    }

    public delegate void ChoiceDelegate( OrderWishBattingNumberChoiceViewListItem item );

    [SerializeField] private UISprite _backgroundSprite;
    [SerializeField] private UISprite _iconSprite;
    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private UILabel _explanationLabel;
    [SerializeField] private UISprite[] _positionConditionIcons;
    [SerializeField] private AbilityCondition[] _abilityConditionList;
    [SerializeField] private UISprite _coverSprite;
    
    // ======================================. 
    #region [public method]; 
    // ======================================. 
    
    public BattingNumberConditionData GetBattingNumberConditionData() { return _condition; }

    /// <summary>
    /// 初期化処理.
    /// 
    /// ポジション条件やアビリティ条件が未達成ならアイテムをグレーアウトさせる.
    /// 空の場合はグレーアウトしない.
    /// </summary>
    public override void Awake() {
        // base.Awake runs first, then a UIButtonMessage is added that sends clicks on this object
        // to OnClickItem by name.
        base.Awake();
        // as the prefab file wired
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickItem";
    }

    public void SetUp( BattingNumberConditionData condition, FieldingPositionType position, AbilityEntity ability, ChoiceDelegate onChoice ) {  
        // The condition is kept for GetBattingNumberConditionData; null marks the unselected row.
        _condition = condition;
        _onChoice = onChoice;

        // アイコン画像をセット.
        if ( condition == null ) {
            // For a null condition, a placeholder icon and localized texts are shown; both checks
            // below pass for null, so this row is never covered.
            _iconSprite.spriteName = "img_unselected_gray";
            _iconSprite.MakePixelPerfect();
            _nameLabel.text = Localization.instance.Get("order_wish_unselected_name");
            _explanationLabel.text = Localization.instance.Get("order_wish_batting_number_unselect_explanation");
        } else {
            // The icon is chosen by the condition's image number, not by its batting number.
            _iconSprite.spriteName = SpriteNameUtil.GetWishBattingNumberIconSpriteName( condition.imageNumber );
            _iconSprite.MakePixelPerfect();
            _nameLabel.text = condition.GetBattingNumberName();
            _explanationLabel.text = condition.explanation;
        }

        // ポジション条件をセット.
        bool canChoice = SetUpPositionTypeCondition( position, condition );

        // アビリティ条件をセット.
        canChoice &= SetUpAbilityCondition( ability, condition );

        // カバーがかかっているかどうかの判定.
        if( canChoice ) {
            // Conditions met: only the alpha changes, which makes the cover fully transparent.
            _coverSprite.alpha = 0;
        } else {
            // Conditions not met: a gray cover at half alpha greys out the row, but the row still
            // accepts taps.
            _coverSprite.color = Color.gray;
            _coverSprite.alpha = 0.5f;
        }

        // The background is set to unselected on every SetUp, so a row that is set up again does
        // not keep an old yellow highlight.
        _backgroundSprite.spriteName = "order_list_bg";
    }

    /// <summary>
    /// 選択しているかどうかの状態をセット.
    /// 選択していたら表示をかえる.
    /// 初期値は選択していない状態.
    /// 
    /// isChoice 選択時 true.
    /// </summary>
    public void UpdateViewChoice( bool isChoice ) {
        // Selection changes only the background sprite, and yellow marks the chosen row.
        _backgroundSprite.spriteName = isChoice ? "order_list_bg_yellow" : "order_list_bg";
    }

    // ======================================. 
    #region [IScrollViewListContainerItem]; 
    // ======================================. 
    public int instantiatePrefabId { get; set; }
    /// <summary>
    /// Caches gameObject on first use; OnPreDestroyListItem clears the cache.
    /// </summary>
    public GameObject cachedGameObject {
        get {
            if( _go == null ) _go = gameObject;
            return _go;
        }
    }
    public Bounds cacheBounds { get; set; }
    /// <summary>
    /// Always reports the row as recyclable.
    /// </summary>
    public bool canRecycle { get { return true; } }
    public void OnCheckWithinRange( bool withinRange ) {
    }
    
    /// <summary>
    /// Clearing _onChoice means a row that is no longer in the list cannot report a tap to the old
    /// view.
    /// </summary>
    public void OnPreDestroyListItem( bool toCache ) {
        _go = null;
        _onChoice = null;
    }
    #endregion // [IScrollViewListContainerItem].
    #endregion // [public method]; 

    // ======================================.
    #region [private method];
    // ======================================.
    /// <summary>
    /// ポジション条件をセット.
    /// 条件を満たしているかどうかを返却.
    /// </summary>
    private bool SetUpPositionTypeCondition( FieldingPositionType position, BattingNumberConditionData condition = null ) {
        // Starts true; it becomes false only when a position condition is set and differs from the
        // given position.
        bool isOk = true;

        // アイコンの表示状態を決める.
        var iconNeedPositions = new List<FieldingPositionType>();

        // A null condition counts as having no position condition.
        var conditionPosition = condition != null ? condition.GetPositionType() : FieldingPositionType.None;

        // With no position condition, the Fielder and Pitcher icons are both shown and the check
        // passes.
        if( conditionPosition == FieldingPositionType.None ) {
            // ポジション条件なし.
            iconNeedPositions.Add( FieldingPositionType.Fielder );
            iconNeedPositions.Add( FieldingPositionType.Pitcher );
        } else {
            // ポジション条件あり.
            if( conditionPosition != position ) {
                // ポジション種別の条件不満足.
                isOk = false;
            }

            // 条件に基づいてアイコン使用数を決める.
            iconNeedPositions.Add( conditionPosition );
        }

        // アイコンをセット.
        for( int i = 0; i < _positionConditionIcons.Length; i++ ) {
            var icon = _positionConditionIcons[ i ];

            // Slots beyond the number of needed icons are hidden; for example, with three slots
            // and one required position, slot 0 shows it and slots 1 and 2 are turned off.
            if( i < iconNeedPositions.Count ) {             
                // アイコンを使う条件.
                icon.gameObject.SetActive( true );
                icon.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName( 37, iconNeedPositions[ i ] );
                icon.MakePixelPerfect();
            } else {
                // アイコンを全く使わない条件.
                icon.gameObject.SetActive( false );
            }
        }

        return isOk;
    }

    /// <summary>
    /// アビリティ条件をセット.
    /// 条件を満たしているかどうかを返却.
    /// </summary>
    bool SetUpAbilityCondition( AbilityEntity ability, BattingNumberConditionData condition = null ) {
        // Starts true and becomes false if any ability condition placed in a slot fails its check.
        bool isOk = true;
        
        int index = 0;

        if( condition != null ) {
            // Each condition fills the next free slot with its ability's status icon and its
            // minValue placed in a localized format string.
            foreach( var abilityConditionData in condition.GetAbilityConditions( ability ) ) {
                if( index < _abilityConditionList.Length ) {
                    var abilityCondition = _abilityConditionList[ index ];
                    abilityCondition.root.SetActive( true );
                    abilityCondition.icon.spriteName = SpriteNameUtil.GetStatusIcon( abilityConditionData.abilityType );
                    abilityCondition.icon.MakePixelPerfect();
                    abilityCondition.label.text = string.Format( Localization.instance.Get( "order_wish_batting_number_ability_condition_format" ), abilityConditionData.minValue );
                    index++;

                    if( !abilityConditionData.IsConditionOk() ) {
                        isOk = false;
                    }
                }
            }
        }

        // 空の要素はオブジェクトを無効化して見えないようにする.
        for( ; index < _abilityConditionList.Length; index++ ) {
            // Continues from the first unused slot; with two conditions and four slots, slots 2
            // and 3 are hidden, and a null condition hides every slot.
            var abilityCondition = _abilityConditionList[ index ];
            abilityCondition.root.SetActive( false );
        }

        return isOk;
    }

    private void OnClickItem() {
        // A click that arrives when isDestroiedObject is set is ignored.
        if( isDestroiedObject ) return;

        if( _onChoice != null ) {
            _onChoice( this );
        }
    }
    #endregion // [private method];

    // ======================================.
    #region [private field].
    // ======================================.
    private ChoiceDelegate _onChoice;
    private BattingNumberConditionData _condition;
    private GameObject _go;
    #endregion // [private field].
}
