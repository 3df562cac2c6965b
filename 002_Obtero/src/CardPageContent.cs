/*
 * One page of the card list, holding up to eight slots. Awake allocates the slot array. CoSet, run
 * with the page's CardPageParam, creates any missing slots under the table, reuses existing ones,
 * fills each slot from the card at the same position or hides it, and repositions the table one
 * frame later. Slot clicks come back as indexes and are turned into SelectInfo for the page's
 * onSelect callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// カード一覧の1ページ
/// </summary>
public class CardPageContent : PageContent
{
	#region UI 変数
	[SerializeField]
	private CardItem cardItemPrefab;

	[SerializeField]
	private UITable _table;
	#endregion

	public delegate void OnSelect(SelectInfo selectInfo);
    //"ページの最大表示枚数"
    public const int           maxItem        = 8;

	private CardItem[] _cardItems;
	private CardPageParam _data;
	private readonly Vector3 _cardItemScale = new Vector3(0.6f, 0.6f, 1f);

	public CardPageContent()
	{
	}

	public CardItem[] cardItems
	{
		get { return _cardItems; }
	}

	public override void Awake()
	{
        _cardItems = new CardItem[maxItem];
	}

	protected override IEnumerator CoSet()
	{
		_data = (CardPageParam)pageParam;

        // All eight slots are filled on every pass; with 3 cards, slots 3 to 7 get null and hide
        // themselves.
        for( int i = 0; i < maxItem; i++ )
		{
			if (_cardItems[i] == null)
			{
				var child = NGUITools.AddChild(_table.gameObject, cardItemPrefab.gameObject);
				_cardItems[i] = child.GetComponent<CardItem>();
			}

			var item = _cardItems[i];
			item.name = "CardItem_" + i;
			item.Scale(_cardItemScale);

            UserItemLargeData userCard = i < _data.userCards.Count ? _data.userCards[i] : null;
			item.Set(this, i, userCard, OnCardSelect);
		}

		yield return new WaitForEndOfFrame();
		_table.Reposition();
	}

	private void OnCardSelect(int cardIndex)
	{
		// Hidden slots past the card count can still be clicked, so their indexes are ignored
		// here.
		if (_data.onSelect != null && cardIndex < _data.userCards.Count)
		{
			var info = new SelectInfo();
			info.pageIndex = index;
			info.cardIndex = cardIndex;
			info.card = _data.userCards[cardIndex];
			_data.onSelect(info);
		}
	}

	public void SelectIndex(int cardIndex, bool isSelect, bool isFireSelectEvent = false)
	{
        // Only indexes 0 to 7 are acted on; anything outside that range returns without effect.
        if (cardIndex < 0 || maxItem <= cardIndex)
        {
            return;
        }

		if (_cardItems[cardIndex] != null)
		{
			_cardItems[cardIndex].Select(isSelect);
			// Firing the event goes through OnCardSelect, so a slot with no card raises nothing.
			if (isFireSelectEvent)
			{
				OnCardSelect(cardIndex);
			}
		}
	}

	public void OnPressItem(bool pressed)
	{
		OnPress(pressed);
	}

	public void OnDragItem(Vector2 delta)
	{
		OnDrag(delta);
	}

	public class SelectInfo
	{
		public int pageIndex;
		public int cardIndex;
		public UserItemLargeData card;

		public SelectInfo()
		{
		}

		public SelectInfo(int pageIndex, int cardIndex, UserItemLargeData card)
		{
			this.card = card;
			this.pageIndex = pageIndex;
			this.cardIndex = cardIndex;
		}

		/// <summary>
		/// Equality uses only the page and slot positions, not the card itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			
			var info = (SelectInfo)obj;
			return this.pageIndex == info.pageIndex && this.cardIndex == info.cardIndex;
		}

		public override int GetHashCode()
		{
			// XOR gives equal positions equal hashes; different positions such as (1,2) and (2,1)
			// can share one, both giving 3.
			return pageIndex ^ cardIndex;
		}
	}

	public class CardPageParam
	{
		public OnSelect onSelect;
		public List<UserItemLargeData> userCards;

		/// <summary>
		/// The default constructor starts with an empty list; the other one keeps the caller's list
		/// as given.
		/// </summary>
		public CardPageParam()
		{
			userCards = new List<UserItemLargeData>();
		}

		public CardPageParam(OnSelect onSelect, List<UserItemLargeData> userCards)
		{
			this.onSelect = onSelect;
			this.userCards = userCards;
		}
	}
}
