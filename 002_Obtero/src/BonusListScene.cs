/*
 * Shows the cumulative login bonus list with two header figures. Init fills the header with the
 * user's cumulative login days and the day count of the next bonus. StartScene builds one list row
 * per master-data entry, and Format clears the rows. Tapping a row's item icon opens the product
 * detail window for that item.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// ボーナス一覧シーン
/// </summary>
public class BonusListScene : SceneRoot
{
    #region 内部クラス

    /// <summary>
    /// Resources.Load finds the row prefab by name in a Resources folder and returns null when
    /// there is no such prefab.
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file gave the list its row prefab.
        _listContainer.SetListItemPrefab(Resources.Load<BonusSectionListItem>("BonusSectionListItem"));
    }

    /// <summary>
    /// 閉じられた時のコールバック
    /// </summary>
    public delegate void OnCloseDelegate();

    #endregion

    #region インスペクター変数

    /// <summary>
    /// ログインボーナスのリスト表示に使用するコンテナ
    /// </summary>
    [SerializeField]
    private ListContainer _listContainer = null;

    /// <summary>
    /// 登録日数の表示
    /// </summary>
    [SerializeField]
    private BonusListHeaderInfo _loginDaysInfo = null;

    /// <summary>
    /// 次回獲得ボーナスまでの日数表示
    /// </summary>
    [SerializeField]
    private BonusListHeaderInfo _nextBonusInfo = null;
   
    /// <summary>
    /// ログインボーナスデータがなかったとき表示するラベル
    /// </summary>
    [SerializeField]
    private UILabel _noItemLabel = null;

    #endregion


    #region プライベート関数

    #region コンテンツ取得関数

    /// <summary>
    /// ヘッダー取得
    /// </summary>
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// ヘッダー名取得
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("bonus_list_cumulative_login_bonus_header_title_label");
    }

    /// <summary>
    /// UIタイプを返す
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        // Navigation with a back button, whose press is handled by OnGlobalNaviBack.
        return CommonScene.NaviType.NaviWithBack;
    }

    /// <summary>
    /// 現在のナビゲーションタブ、なしの場合はCommonScene.NaviTab.None
    /// </summary>
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    #endregion

    #region メニューボタンイベントハンドラー

    /// <summary>
    /// [Back]ボタンが押された
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        // Back hands control to SceneManager.BackScene rather than removing this scene itself.
        SceneManager.Instance.BackScene();
    }
    #endregion

    #region 初期化関数(オーバーライド前提)

    /// <summary>
    /// Scene初期化(オーバーライド前提)
    /// </summary>
    public override void Init()
    {
        base.Init();
        _loginDaysInfo.Setup(Localization.instance.Get("bonus_list_current_login_days_count_header_title_label"),
            MyUserData.Instance.cumulativeLoginDaysCount,
            Localization.instance.Get("login_days_count_unit"));

        // When there is no next bonus the header gets null, which it shows as a dash. The cast to
        // long? gives both branches of the conditional a common type, which C# needs when one
        // branch is null.
        var nextBonus = MyUserData.Instance.GetNextCumulativeLoginBonus();
        _nextBonusInfo.Setup(Localization.instance.Get("bonus_list_next_bonus_days_count_header_title_label"),
            nextBonus != null ? (long?)nextBonus.loginDaysCount : null,
            Localization.instance.Get("next_login_days_count_unit"));

        // Only the text is set here; nothing in this scene switches the label on or off.
        _noItemLabel.text = Localization.instance.Get("bonus_list_no_item_label");
    }

    /// <summary>
    /// Sceneの処理開始
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();
        SetList();
    }
    #endregion

    #region Format関数

    /// <summary>
    /// レイアウトのフォーマットを合わせるタイミングで呼ばれる関数
    /// </summary>
    public override void Format()
    {
        // Rows are cleared on each format pass, and SetList in StartScene is what fills them.
        ClearList();
        base.Format();
    }

    #endregion

    #region スクロールリスト制御

    /// <summary>
    /// スクロールリスト制御
    /// </summary>
    private void SetList()
    {
        // Fetched once and shared by all rows as their unit text.
        string nextLoginDaysCountUnit = Localization.instance.Get("next_login_days_count_unit");

        List<ListItemParam> paramList = new List<ListItemParam>();
        // Rows follow the master data order, and an empty master list gives an empty list.
        foreach (var bonus in MasterDataManager.cumulativeLoginBonuses)
        {
            BonusSectionListItem.Param param = new BonusSectionListItem.Param(
                                                bonus,
                                                nextLoginDaysCountUnit,
                                                OnTapListItemIcon);
            paramList.Add(param);
        }

        // Reposition after Set lays out the newly created rows.
        _listContainer.Set<BonusSectionListItem>(paramList);
        _listContainer.Reposition();
    }

    /// <summary>
    /// スクロールリストクリア
    /// </summary>
    private void ClearList()
    {
        _listContainer.Clear();
    }
    #endregion

    #region アイコンイベントハンドラ

    /// <summary>
    /// ItemIconタップ時のイベントハンドラー
    /// </summary>
    /// <param name="productData">タップされた商品データ</param>
    private void OnTapListItemIcon(ProductEntity productData)
    {
        // Each row calls this with its own bonus entry, so the detail shown matches the tapped
        // row.
        OpenProductDetailWindow(productData, null);
    }

    #endregion


    #endregion
}
