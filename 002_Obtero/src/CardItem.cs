/*
 * Draws one card slot: a thumbnail chosen from the item's image number, a count and a selection
 * effect, or nothing when data is missing. Every SetCard overload ends in SetItem or Hide. Set
 * also stores the slot index, the select callback and the owning page, so a click reports the
 * index while presses and drags reach the page.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// カード1アイテムを表現するクラス
/// これだけをSetCard(index, userItemLargeData)の形に抽象化しているので
/// 外側は自由にScrollとかしてぇ~
/// </summary>
public class CardItem : MonoBehaviour
{
	#region UI　変数
	[SerializeField]
	private UISprite _imgCard;

	[SerializeField]
	private NumberImage _number;

	[SerializeField]
	private SelectEffect _selectEffect;

	[SerializeField]
	private Transform _scaler;

	[SerializeField]
	private Transform _frameScaler;
	#endregion

	public delegate void OnSelect(int index);

	private event OnSelect _onSelect;

    private int _index;

    private CardPageContent _pageContent;

	public void Set(CardPageContent pageContent, int index, UserItemLargeData userCard, OnSelect onSelect)
	{
		_index = index;
		_onSelect = onSelect;
		_pageContent = pageContent;
		SetCard(userCard);
		_selectEffect.Select(false);
	}

	public void SetCard(ItemData itemData, int amount)
	{
		if (itemData != null)
		{
			SetItem(itemData, amount);
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Looks the master item up by itemId; a missing user card or a missing master entry hides the
	/// slot.
	/// </summary>
	public void SetCard(UserItemLargeData userCard)
	{
		if (userCard != null)
		{
			var itemData = MasterDataManager.GetItem(userCard.itemId);
			SetCard(userCard, itemData);
		}
		else
		{
			Hide();
		}
	}

	public void SetCard(UserItemLargeData userCard, ItemData itemData)
	{
		if (userCard != null && itemData != null)
		{
			SetNormal(userCard, itemData);
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Turns off the scaler subtree and also clears the selection effect, so an empty slot shows no
	/// highlight.
	/// </summary>
	private void Hide()
	{
		_scaler.gameObject.SetActive(false);
		_selectEffect.Select(false);
	}

	#region カードタイプ毎のセッター
	protected void SetNormal(UserItemLargeData userCard, ItemData itemData)
	{
		SetItem(itemData, userCard.havingAmount);
	}
	#endregion

	private void SetItem(ItemData itemData, int amount)
	{
		_scaler.gameObject.SetActive(true);
		_selectEffect.Select(false);

		_imgCard.spriteName = SpriteNameUtil.GetCardItemThumbName(itemData.GetImageNumber());
		_imgCard.MakePixelPerfect();

		EnableNumber(true);
		_number.SetNumber(amount);
	}

	public void EnableNumber(bool isEnable)
	{
		_number.gameObject.SetActive(isEnable);
	}

	/// <summary>
	/// The card and its frame take the same scale; CardPageContent passes 0.6 on x and y.
	/// </summary>
	public void Scale(Vector3 scale)
	{
		_scaler.localScale = scale;
		_frameScaler.localScale = scale;
	}

	public void Select(bool isSelect)
	{
		_selectEffect.Select(isSelect);
	}

	/// <summary>
	/// OnClick, OnPress and OnDrag are received as NGUI event messages. Press and drag are
	/// forwarded to the owning page's handlers and are dropped when Set has not given the slot a
	/// page.
	/// </summary>
	private void OnClick()
	{
		if (_onSelect != null)
		{
			_onSelect(_index);
		}
	}

	private void OnPress(bool pressed)
	{
		if (_pageContent != null)
		{
			_pageContent.OnPressItem(pressed);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (_pageContent != null)
		{
			_pageContent.OnDragItem(delta);
		}
	}
}
