/*
 * One row of the cumulative login bonus list. SetUp reads the row's Param to fill the item icon,
 * name, description and required day count. It also shows the received mark once the user's
 * cumulative login days reach that count. Tapping the item icon passes the row's bonus to the
 * callback in the Param.
 */
using UnityEngine;
using Obtero;
using Obtero.Models.Data;

/// <summary>
/// ボーナス一覧に使用する項目を制御
/// </summary>
public class BonusSectionListItem : ListItemBase
{
    #region 内部クラス

    public class Param : ListItemParam
    {
        /// <summary>
        /// Nulls go to the base parameter; the row's data lives in this class's own fields, which
        /// SetUp reads.
        /// </summary>
        public Param(CumulativeLoginBonusSectionProductLargeData bonus, string titleUnit, OnTapListItemIcon onTapListItemIcon)
            : base(null, null, null)
        {
            this.bonus = bonus;
            this.titleUnit = titleUnit;
            this.onTapListItemIcon = onTapListItemIcon;
        }

        /// <summary>
        /// タップ時のイベントハンドラー
        /// </summary>
        public OnTapListItemIcon onTapListItemIcon = null;
        public CumulativeLoginBonusSectionProductLargeData bonus = null;
        public string titleUnit = "";
    }
    /// <summary>
    /// ItemIconタップ時のイベントハンドラー
    /// </summary>
    /// <param name="bonus"></param>
    public delegate void OnTapListItemIcon(ProductEntity bonus);
    #endregion

    #region エキスポートプロパティ

    /// <summary>
    /// ポイントのラベル
    /// </summary>
    [SerializeField]
    private UILabel _titlePointLabel = null;

    /// <summary>
    /// 単位のラベル
    /// </summary>
    [SerializeField]
    private UILabel _titleUnitLabel = null;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    [SerializeField]
    private ItemIcon _itemIcon = null;

    /// <summary>
    /// アイテム名
    /// </summary>
    [SerializeField]
    private UILabel _itemName = null;

    /// <summary>
    /// アイテム説明
    /// </summary>
    [SerializeField]
    private UILabel _itemDescription = null;

    /// <summary>
    /// 受け取るアイコン
    /// </summary>
    [SerializeField]
    private GameObject _getIcon = null;

    #endregion

    #region プライベートメンバー
    protected Param _param = null;

    #endregion

    #region virtual関数

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the item icon opens its detail
        WireTaps(new GameObject[] { _itemIcon.gameObject }, new string[] { "OnTapItemIcon" });
    }

    /// <summary>
    /// リストに使用されるアイテムのセットアップ
    /// </summary>
    /// <param name="listItemParam">リストの項目データ</param>
    public override void SetUp(ListItemParam listItemParam)
    {
        // A null parameter leaves the row unchanged.
        if (listItemParam == null) { return; }
        base.SetUp(listItemParam);
        _param = listItemParam as Param;

        _itemIcon.SetData(_param.bonus);
        _itemName.text = _param.bonus.GetProductName();
        // When GetItem returns null, the description label keeps whatever text it had before.
        if (_param.bonus.GetItem() != null)
        {
            _itemDescription.text = _param.bonus.GetItem().explanation;
        }

        // The row's title is the required login day count, followed by the shared unit text.
        _titlePointLabel.text = _param.bonus.loginDaysCount.ToString();
        _titleUnitLabel.text = _param.titleUnit;

        //このアイコンは受け取っているかを確認
        if (_getIcon != null)
        {
            // The mark shows once the cumulative day count has reached the row's day: 30 days
            // against a row for day 30 shows it, and 29 days hides it.
            _getIcon.SetActive(MyUserData.Instance.cumulativeLoginDaysCount >= _param.bonus.loginDaysCount);
        }

    }

    #endregion


    #region アイコンイベントハンドラ

    /// <summary>
    /// ItemIconタップ時のイベントハンドラー
    /// </summary>
    private void OnTapItemIcon()
    {
        // Taps before SetUp, or with no callback, do nothing.
        if (_param != null && _param.onTapListItemIcon != null)
        {
            _param.onTapListItemIcon(_param.bonus);
        }
    }

    #endregion

}
