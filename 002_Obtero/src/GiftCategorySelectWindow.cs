/*
 * Filter window for the gift box. Awake builds one row for each GiftCategory value, and StartScene
 * checks every row whose category is not in MyUserData.giftExclusionCategories. Tapping a row
 * toggles it, and the decide button is disabled while no row is checked. Decide saves the
 * unchecked categories as the new exclusion list only when that list differs from the old one,
 * then closes. OnClose then invokes the callback given to Open, so the gift box fetches again only
 * after a real change; cancel and TryClose close without saving.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// プレゼントフィルター画面
/// </summary>
public class GiftCategorySelectWindow : WindowSceneRoot 
{
	/** 変更時のコールバック */
	public delegate void OnChange();

    [SerializeField] private GiftCategoryItem[] _giftCategoryItems;
    [SerializeField] private Button _decideButton;
    [SerializeField] private UISprite[] _gachaTicketIcons;

    private OnChange _onChange;
	
	/** 変更したかどうか */
	private bool _isChange;
	
	/// <summary>
	/// 現在表示しているシーンにダイアログを表示する場合に使用
	/// </summary>
	/// <param name='onChange'>
	/// 決定ボタンを押した時のコールバック
	/// </param>
	public static void Open(OnChange onChange)
	{
		// The callback travels as the scene parameter and is picked up by InitWithParam.
		Beltelio.Singleton<SceneManager>.Instance.AddScene<GiftCategorySelectWindow>(null, onChange);
	}

	public override void Awake()
	{
		// as the prefab filled: a row (tapped by its collider) for each gift category; and wired the decide button
		_giftCategoryItems = Array.ConvertAll((GiftCategory[])Enum.GetValues(typeof(GiftCategory)), category => {
			// Rows follow Enum.GetValues order; each gets a copy of the GiftCategoryItem prefab
			// from Resources, the name "_" plus its category, and a BoxCollider so it can be
			// tapped. Whatever the serialized array held is replaced.
			GiftCategoryItem item = NGUITools.AddChild(gameObject, Resources.Load<GiftCategoryItem>("GiftCategoryItem").gameObject).GetComponent<GiftCategoryItem>();
			item.name = "_" + category; item.category = category; item.gameObject.AddComponent<BoxCollider>(); return item; });
		base.Awake();
		WireTaps(new GameObject[] { _decideButton.gameObject }, new string[] { "OnTapDecide" });
		WireTaps("OnTapCancel"); // as the prefab wired: the cancel button
	}

	/// <summary>
	/// 最初に呼ばれる。シーン追加の直後など
	/// </summary>
	public override void Init()
	{
        //@note JP-4913
        foreach (GiftCategoryItem item in _giftCategoryItems)
        {
            // Init sets each row's callback and Format clears it, so rows only report taps while
            // the window is in use.
            item.onSelect = new GiftCategoryItem.OnSelect(OnSelectItem);
        }
		base.Init();
	}

	/// <summary>
	/// シーン削除の直前に呼ばれる
	/// </summary>
	public override void Format()
	{
		foreach (GiftCategoryItem item in _giftCategoryItems)
	    {
	        item.onSelect = null;
	    }			
	    base.Format();
	}

	/// <summary>
	/// 受け渡し情報
	/// </summary>
	/// <param name='sceneParam'>
	/// Scene parameter.
	/// </param>
	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		
		// If the parameter is not an OnChange, this is null and OnClose skips the callback.
		_onChange = sceneParam as OnChange;
	}

	/// <summary>
	/// シーンが開始するタイミングで実行される
	/// </summary>
	public override void StartScene()
	{ 
        var filteredCategories = MyUserData.Instance.giftExclusionCategories;
		
		// 表示されているプレゼントカテゴリ情報を取得し、現状フィルターが効いているかどうかを設定する
		bool hasSelectedItem = false;
		foreach(GiftCategoryItem item in _giftCategoryItems)
		{
			// A checked row means its category is shown: with exclusions {A}, row A is unchecked
			// and every other row is checked.
			item.isSelect = !filteredCategories.Contains(item.category);
			if (item.isSelect) {
				hasSelectedItem = true;
			}
		}
		// 1個も選択されていない場合は、決定ボタンを無効にする
		_decideButton.IsEnabled = hasSelectedItem;

		// @note OW-694 改善提案964 GBロゴ変更
		string spriteName = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha) ? "btn_garapon_blue" : "btn_garapon";
		foreach(UISprite icon in _gachaTicketIcons)
		{
			icon.spriteName = spriteName;
			icon.MakePixelPerfect();
		}

	    base.StartScene();
	}

	/// <summary>
	/// フィルター1行選択した時
	/// </summary>
	/// <param name='categoryItem'>
	/// Category item.
	/// </param>
	private void OnSelectItem(GiftCategoryItem categoryItem)
	{
		bool hasSelectedItem = false;
		
		// Toggle first, then scan: unchecking the last checked row disables decide, so no filter
		// that excludes every category can be saved.
		categoryItem.isSelect = !categoryItem.isSelect;
		foreach(GiftCategoryItem item in _giftCategoryItems)
		{
			if (item.isSelect) {
				hasSelectedItem = true;
				break;
			}
		}
		
		_decideButton.IsEnabled = hasSelectedItem;
	}

    /// <summary>
    /// キャンセルボタン押下時の処理
    /// </summary>
    private void OnTapCancel()
    {
        Close();
    }

    /// <summary>
    /// 決定ボタン押下時の処理
    /// </summary>
    private void OnTapDecide()
    {
        // Unchecked rows make up the new exclusion list.
        List<GiftCategory> nowFilteredCategories = new List<GiftCategory>();
        foreach (GiftCategoryItem item in _giftCategoryItems)
        {
            if (!item.isSelect)
            {
                nowFilteredCategories.Add(item.category);
            }
        }

        // 変更がない場合はそのまま閉じる
        var oldFilteredCategories = MyUserData.Instance.giftExclusionCategories;
        // Same count and every new category in the old list counts as no change; for example, old
        // {A,B} and new {B,A} close without saving.
        if (oldFilteredCategories.Count == nowFilteredCategories.Count)
        {
            bool allEquals = true;
            foreach (GiftCategory category in nowFilteredCategories)
            {
                if (!oldFilteredCategories.Contains(category))
                {
                    allEquals = false;
                    break;
                }
            }
            if (allEquals)
            {
                Close();
                return;
            }
        }

        // フィルターが変更された時はリスト情報も取得し直す
        MyUserData.Instance.giftExclusionCategories = nowFilteredCategories;
        // The flag is set before Close, so OnClose sees it and invokes the callback.
        _isChange = true;
        Close();
    }
	
	/// <summary>
	/// ウィンドウを閉じた直後呼ばれる
	/// </summary>
	protected override void OnClose()
	{
		// Both fields are reset after use, so a later close cannot fire an old callback.
		if (_isChange && _onChange != null) {
			_onChange.Invoke();
		}
		_isChange = false;
		_onChange = null;
		base.OnClose();
	}

	/// <summary>
	/// 閉じられる時のイベント
	/// </summary>
	/// <returns>
	/// The close.
	/// </returns>
	public override bool TryClose()
	{
	    // Closing by other means takes the cancel path, which saves nothing.
	    OnTapCancel();	    
	    return true;
	}
}
