/*
 * List row for a ranking award: SetUp unwraps the award data from its Param, creates the item icon
 * once, fills name, count and explanation, then resizes the name label to the room left on the
 * first line beside the count. The count block is shown only for counts above one.
 */
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

/** ランキング賞一覧で使用する賞のアイテム. */
public class RankingAwardListItem : ListItemBase
{
	/** アイテムアイコンのプレファブ. */
	[SerializeField]
	private ItemIcon _itemIconPrefab;
	/** 生成するアイテムアイコンの親オブジェクト. */
	[SerializeField]
	private Transform _itemIconRoot;
	/// <summary>
	/// Created lazily by InitIcon on the first SetUp and reused when the row is set up again.
	/// </summary>
	private ItemIcon _itemIcon = null;
	/** 名前のラベル. */
	[SerializeField]
	private UILabel _nameLabel;
	/** 所持数のラベル. */
	[SerializeField]
	private NumberImage _amountNumberImage;
	/** 所持数のルート. */
	[SerializeField]
	private GameObject _amountRoot;
	/** 説明文のラベル. */
	[SerializeField]
	private UILabel _explanationLabel;
	/** 一行目の最大幅. */
	[SerializeField]
	private int _topLineMaxWidth = 375;

	/** パラメータ. */
	public class Param : ListItemParam
	{
		public Param(SeasonTeamRankingAwardLargeData data)
			: base(data, null)
		{
		}

		/** データ取得. */
		public SeasonTeamRankingAwardLargeData GetData()
		{
			// val holds the award data passed to the base constructor, so the cast back matches
			// any Param built through this constructor.
			return (SeasonTeamRankingAwardLargeData)this.val;
		}
	}

	// 初期化処理を行う.
	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		var data = ((Param)listItemParam).GetData();

		InitIcon();

		_itemIcon.SetData(data);

		string name;
		int productCount;
		data.SetProductNameAndNum(out name, out productCount);

		_nameLabel.text = name;
		//1個売りの場合、個数表示しない
		if (productCount > 1)
		{
			_amountRoot.SetActive(true);
			_amountNumberImage.SetNumber(productCount);
		}
		else
		{
			_amountRoot.SetActive(false);
		}
		_explanationLabel.text = data.explanation;
		// Runs last, after the count block has been shown or hidden and filled, since the width it
		// computes depends on that block's bounds.
		SetResizer();
	}


	/** 一行目に表示されるワイドの長さを調整する */
	public void SetResizer()
	{
		// 個数テキスト
		var amountTextBounds = NGUIMath.CalculateRelativeWidgetBounds(_amountRoot.transform, _amountRoot.transform);
		// 個数テキストの場所設定を読み込む(ハードコーディングだめ、絶対)
		UIAnchor nameLabelAnchor = _amountRoot.GetComponent<UIAnchor>();
		// 一行目のある商品名ラベルの最大幅を計算する
		int kosuuWidth = _topLineMaxWidth - (int)(amountTextBounds.size.x + nameLabelAnchor.pixelOffset.x);
		// 商品名Label（一行目）に最大長さを指定して長さを再計算させる
		var labelWidthResizer = _nameLabel.GetComponent<LabelWidthResizer>();
		// Example: with the default 375, a count block 60 wide and an anchor x offset of 15, the
		// name may use 375 - (60 + 15) = 300.
		labelWidthResizer.maxWidth = kosuuWidth;
		labelWidthResizer.SetSize(_nameLabel.width);
	}

	/// アイコンを初期化する.
	private void InitIcon()
	{
		// Cloned only once; with no prefab assigned no icon is created.
		if (_itemIcon == null && _itemIconPrefab != null)
		{
			_itemIcon = ObjectUtil.CloneGameObject<ItemIcon>(_itemIconPrefab, _itemIconRoot);
			_itemIcon.depth = 20;
		}
	}
}
