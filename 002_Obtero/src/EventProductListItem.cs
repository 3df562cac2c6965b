/*
 * Draws one row of an event product list, which is either a section title or a product with icon,
 * name and description. The row's EventProductListItemParam picks the mode: it is a title when it
 * holds neither product reference. SetUp switches the matching root on, fills the labels and sets
 * the widget and collider height to the title or item height. Each row clones its item icon the
 * first time it shows a product and reuses it after that. A tap reaches OnTapItemIcon through the
 * button message set up in Awake and is forwarded to whichever delegate the param holds.
 */
using UnityEngine;

using Beltelio;
using Beltelio.Util;

using Obtero;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;

/// <summary>
/// イベント商品リストアイテム
/// </summary>
public class EventProductListItem : ListItemBase
{
	/// <summary>
	/// 表示アイテムのパラメーター
	/// </summary>
	public class EventProductListItemParam : ListItemParam
	{
		/// <summary>
		/// リストへの処理のデリゲート
		/// </summary>
		/// <param name="productData">商品データ</param>
		public delegate void ListDelegate(EventExplanationSectionProductLargeData productData);
		/// <summary>
		/// Same as ListDelegate, but for rows built from an EventSectionProductBase instead of the
		/// explanation product data.
		/// </summary>
		public delegate void ListEntityDelegate(EventSectionProductBase productData);
		
		public string title = string.Empty;
		public EventExplanationSectionProductLargeData productData = null;
		public EventSectionProductBase productEntityData = null;
		public ListDelegate onTapItemIcon = null;
		public ListEntityDelegate onTapItemIconEntity = null;
		
		/// <summary>
		/// コンストラクタ 表示アイテム
		/// </summary>
		/// <param name="productData">表示アイテム</param>
		/// <param name="onTapItemIcon">アイテム表示の処理</param>
		public EventProductListItemParam(EventExplanationSectionProductLargeData productData, ListDelegate onTapItemIcon) : base(null, null, null)
		{
			this.title = string.Empty;
			this.productData = productData;
			this.onTapItemIcon = onTapItemIcon;
		}
		/// <summary>
		/// Entity-based product row; the explanation-data fields stay null, so OnTapItemIcon uses
		/// onTapItemIconEntity.
		/// </summary>
		public EventProductListItemParam(EventSectionProductBase productEntityData, ListEntityDelegate onTapItemIconEntity) : base(null, null, null)
		{
			this.title = string.Empty;
			this.productEntityData = productEntityData;
			this.onTapItemIconEntity = onTapItemIconEntity;
		}
		
		/// <summary>
		/// コンストラクタ タイトル
		/// </summary>
		/// <param name="title">タイトル名</param>
		public EventProductListItemParam(string title) : base(null, null, null)
		{
			this.title = title;
			this.productData = null;
			this.onTapItemIcon = null;
		}
		
		/// <summary>
		/// タイトルか判定
		/// </summary>
		/// <returns>判定結果</returns>
		public bool IsTitle()
		{
			// A row counts as an item as soon as either product reference is set, whatever its
			// title says.
			return 
				productData == null &&
					productEntityData == null;
		}
	}
	
	#region 変数
	
	const int TITLE_HEIGHT = 60;		// タイトルの高さ
	const int ITEM_HEIGHT = 196;		// 項目の高さ
	
	/// <summary>
	/// Set on every SetUp; OnTapItemIcon reads its delegates and product data.
	/// </summary>
	protected EventProductListItemParam _param;		// リストの表示パラメーター

	// タイトルに関する変数
	[SerializeField] private GameObject		_titleRoot;
	[SerializeField] private UILabel		_titleLabel;
	
	// 各項目に関する変数
	[SerializeField] private GameObject		_itemRoot;
	[SerializeField] private UILabel		_nameLabel;
	[SerializeField] private ItemIcon       _itemIconPrefab;
	[SerializeField] private Transform		_itemIconRoot;
	[SerializeField] private UILabel		_itemDescription;
	
	// その他
	[SerializeField] private UIButtonMessage _button;			// ボタン
	[SerializeField] private BoxCollider	 _collider;		// コライダーのサイズ
	[SerializeField] private UIWidget		 _widget;			// サイズ判定に使用するWidget
	
	/// <summary>
	/// Created lazily by SetUp on the first product row and kept for reuse when this row is set up
	/// again.
	/// </summary>
	ItemIcon _itemIcon = null;

	#endregion // 変数
	
	#region プロパティ
	
	/// <summary>
	/// ItemIcon
	/// </summary>
	protected ItemIcon itemIcon
	{
		get { return _itemIcon; }
	}
	
	/// <summary>
	/// タイトルLabel
	/// </summary>
	protected UILabel titleLabel
	{
		get { return _titleLabel; }
	}
	
	/// <summary>
	/// 名前Label
	/// </summary>
	protected UILabel nameLabel
	{
		get { return _nameLabel; }
	}

	/// <summary>
	/// 説明Label
	/// </summary>
	protected UILabel itemDescription
	{
		get { return _itemDescription; }
	}

	/// <summary>
	/// タップ可否
	/// </summary>
	protected bool enableTap
	{
		get { return _button.enabled; }
		set { _button.enabled = value; }
	}
	
	#endregion // プロパティ
	
	#region メソッド
	
	public override void Awake()
	{
		base.Awake();
		// as the prefab set: the row's button taps its item icon handler
		_button.target = gameObject; _button.functionName = "OnTapItemIcon";
	}
	
	/// <summary>
	/// 高さの取得
	/// </summary>
	/// <param name="isTitle">タイトルの場合は<c>true</c>, それ以外の場合は<c>false</c></param>
	/// <returns>高さ</returns>
	public static float GetHeight(bool isTitle)
	{
		// Gives the same heights SetUp writes to the widget and collider: 60 for a title, 196 for
		// a product row.
		return isTitle ? TITLE_HEIGHT : ITEM_HEIGHT;
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		// The param must be an EventProductListItemParam; any other type leaves _param null and
		// the IsTitle call below fails.
		_param = listItemParam as EventProductListItemParam;

		int height = 0;
		
		if(_param.IsTitle()){	//タイトル表示
			_titleRoot.SetActive(true);
			_itemRoot.SetActive(false);

			_titleLabel.text = _param.title;
			height = TITLE_HEIGHT;
		}else{					//リスト表示
			_titleRoot.SetActive(false);
			_itemRoot.SetActive(true);

			// Explanation product data wins over entity data when both are set; both branches fill
			// the same name, icon and description.
			if (_param.productData != null)
			{
				EventExplanationSectionProductLargeData productData = _param.productData;

				_nameLabel.text = productData.GetProductName();
				// The icon is cloned under _itemIconRoot only once per row instance; later setups
				// only call SetData on it.
				if (_itemIcon == null)
				{
					_itemIcon = ObjectUtil.CloneGameObject(_itemIconPrefab, _itemIconRoot);
				}
				_itemIcon.SetData(productData);

				ItemBase itemBase = productData.GetItemBase();
				// Products with no item base get an empty description instead of keeping the
				// previous row's text.
				_itemDescription.text = itemBase != null ? itemBase.explanation : string.Empty;
			}
			else if (_param.productEntityData != null)
			{
				EventSectionProductBase productData = _param.productEntityData;

				_nameLabel.text = productData.GetProductName();
				if (_itemIcon == null)
				{
					_itemIcon = ObjectUtil.CloneGameObject(_itemIconPrefab, _itemIconRoot);
				}
				_itemIcon.SetData(productData);

				ItemBase itemBase = productData.GetItemBase();
				_itemDescription.text = itemBase != null ? itemBase.explanation : string.Empty;
			}
			else
			{
				if (_itemIcon == null)
				{
					_itemIcon = ObjectUtil.CloneGameObject(_itemIconPrefab, _itemIconRoot);
				}
			}

			height = ITEM_HEIGHT;
		}
		
		// Widget height and collider height are kept equal, so the tap area matches the row: 60
		// for a title, 196 for an item.
		_widget.height = height;
		
		Vector3 size = _collider.size;
		size.y = height;
		_collider.size = size;
	}
	
	/// <summary>
	/// アイテムアイコンタップ時の処理
	/// </summary>
	private void OnTapItemIcon()
	{
		// The explanation-data delegate has priority; title rows have neither delegate, so a tap
		// on them does nothing.
		if (_param.onTapItemIcon != null)
		{
			_param.onTapItemIcon(_param.productData);
		}
		else if (_param.onTapItemIconEntity != null)
		{
			_param.onTapItemIconEntity(_param.productEntityData);
		}
	}
	
	#endregion
}
