/*
 * Lets the player pick one owned card, then hands off to CardConfirmWindow. Open stores the
 * callbacks in a CardConfirmWindow.Param. InitAsync sorts the owned cards into pages of eight,
 * preselects the first card and builds the pages before finishing init. Selecting a card moves the
 * highlight and updates the name, explanation and use button. Format, run on close, either puts
 * the selected card into that same Param and opens the confirm window, where the original
 * callbacks fire, or runs onCancel.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;

/// <summary>
/// カード画面は「変更する」をタップすると「確認画面」に遷移するため凄く複雑
/// </summary>
// The card pager measures drags against the UIRoot the scene file put above it.
[RequireComponent(typeof(UIRoot))]
public class CardWindow : WindowSceneRoot
{
	#region UI 変数
	[SerializeField]
	private CardItem _selectingCardItem;

	[SerializeField]
	private UILabel _selectingCardName;

	[SerializeField]
	private UILabel _selectingResultDescription;

	[SerializeField]
	private PageManager _cardPageMgr;

	[SerializeField]
	private Button _buttonUse;
	#endregion

	/// <summary>
	/// Shared with CardConfirmWindow: its userCard is filled in during Format, just before the
	/// confirm window opens.
	/// </summary>
	private CardConfirmWindow.Param _param;
	/// <summary>
	/// Tracks the highlighted slot by page and index; null when there are no cards.
	/// </summary>
	private CardPageContent.SelectInfo _selectedCard;
	private SelectedButton _selectedButton;

	private enum SelectedButton
	{
		UseCard,
		Cancel,
	}



	/// <summary>
	/// カード選択ウィンドウを開く
	/// </summary>
    public static void Open(CardConfirmWindow.UseCardDelegate onUseCardButtonClick, CardConfirmWindow.CompleteDelegate onUserCard, CardConfirmWindow.CompleteDelegate onCancel)
	{
		var param = new CardConfirmWindow.Param();
        param.onUseCardButtonClick = onUseCardButtonClick;
		param.onUseCard = onUserCard;
		param.onCancel = onCancel;

		SceneManager.Instance.AddScene<CardWindow>(null, param);
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the use button, and the close button
		WireTaps(new[] { _buttonUse.gameObject }, new[] { "OnUseButtonClick" });
		WireTaps("OnCloseButtonClick");
		// as the scene file filled: the card page's prefab
		_cardPageMgr.pagePrefab = Resources.Load<GameObject>("CardPageContent");
	}

	public override void InitWithParam(object sceneParam)
	{
		_param = (CardConfirmWindow.Param)sceneParam;

		base.InitWithParam(sceneParam);
	}

	public override void InitAsync(System.Action onComplete)
	{
		var cardPageParams = GetCardPages();

		if (cardPageParams.Count > 0)
		{
			//ページーシステムではSelectInfoで参照しているので絶対先にSetすること
			var card = cardPageParams[0].userCards[0];
			// Pages exist only when there is at least one card, and each page holds at least one,
			// so userCards[0] of page 0 is present.
			_selectedCard = new CardPageContent.SelectInfo(0, 0, card);
			SetInfo(card);

            // base.InitAsync, and with it the caller's onComplete, waits until the page manager
            // has set every page.
            _cardPageMgr.SetAsync(() =>
                    {
                        base.InitAsync(onComplete);
                    }, cardPageParams.ToArray());
        }
        else
        {
			_selectedCard = null;
			_cardPageMgr.Clear();

			base.InitAsync(onComplete);
		}
	}

    /// <summary>
    /// Highlights slot 0 of page 0 without firing the select event, matching the preselection made
    /// in InitAsync; with no pages SelectCard does nothing.
    /// </summary>
    protected override void OnPopupCompleted()
    {
        //バトル前と後ろで、カードの使用状態が同一になるように
		SelectCard(0, 0, true);

        if (MyUserData.Instance.IsInFirstTutorial())
        {
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            
            TalkLargeScene.Open(state.storyInfo.cardUseSelect, OnTutGuideComplete);
        }
    }
    private void OnTutGuideComplete()
    {
        TutorialManager.Instance.ChangeLayer(_buttonUse.gameObject, false);
        TutorialManager.Instance.spotlight.Show(_buttonUse.transform);
    }


    /// <summary>
    /// カードを取得して、ページ毎に分ける
    /// </summary>
    private List<CardPageContent.CardPageParam> GetCardPages()
    {
        var userCards = MyUserData.Instance.GetUserItemByCategory(ItemData.Category.CardItem);

        //種類、ID順に並び変える
        userCards.Sort(SortCards);

        int maxItem = CardPageContent.maxItem;
        // The page count rounds up: 17 cards give 17 / 8 = 2 plus 1 for the remainder, three pages
        // with one card on the last; 16 cards give exactly two.
        int pageCount = userCards.Count > 0 ? userCards.Count / maxItem : 0;

        if (userCards.Count % maxItem > 0)
        {
            pageCount++;
        }

        var cardPages = new List<CardPageContent.CardPageParam>();

        for( int i = 0; i < pageCount; i++)
        {
            var param = new CardPageContent.CardPageParam();
            for (int j = 0; j < maxItem; j++)
            {
                //userCardsが足りない分は無視して次へ飛ばす
                int index = (i * maxItem) + j;
                if( index < userCards.Count )
                {
                    param.userCards.Add( userCards[index] );
                }
                else
                {
                    // The loop stops once the cards run out, so only the last page can hold fewer
                    // than eight.
                    break;
                }
            }
            param.onSelect = this.OnSelectCard;
            cardPages.Add(param);
        }
        return cardPages;
    }

    /// <summary>
    /// カードを
    /// ソート
    /// </summary>
    private int SortCards(UserItemLargeData a, UserItemLargeData b)
    {
        // CardEventCheer cards sort ahead of all others. Every other pair is ordered by itemId, so
        // two cards of different non-cheer types compare by id alone.
        if(a.masterData.type != b.masterData.type)
        {
            if( a.masterData.type == ItemBase.ItemType.CardEventCheer)
            {
                return -1;
            }
            if (b.masterData.type == ItemBase.ItemType.CardEventCheer)
            {
                return 1;
            }

            return a.itemId.CompareTo(b.itemId);
        }
        else
        {
            return a.itemId.CompareTo(b.itemId);
        }
    }

	/// <summary>
	/// 選択されたので選択状態を更新
	/// </summary>
	private void OnSelectCard(CardPageContent.SelectInfo selectInfo)
	{
		// Clicking the already highlighted position does nothing; the comparison is by page and
		// slot only.
		if (selectInfo.Equals(_selectedCard))
		{
			return;
		}

		// The new highlight is set before the old one is cleared; the details panel and
		// _selectedCard are updated after both.
		SelectCard(selectInfo.pageIndex, selectInfo.cardIndex, true);

		if (_selectedCard != null)
		{
			SelectCard(_selectedCard.pageIndex, _selectedCard.cardIndex, false);
		}

		SetInfo(selectInfo.card);
		_selectedCard = selectInfo;
	}

	/// <summary>
	/// カードの情報を更新
	/// </summary>
	private void SetInfo(UserItemLargeData userCard)
	{
		var itemData = MasterDataManager.GetItem(userCard.itemId);
		_selectingCardName.text = itemData.name;
		_selectingResultDescription.text = itemData.explanation;
		_selectingCardItem.SetCard(userCard, itemData);
		
		var isEnableButton = false;

        // The use button is enabled only when at least one copy is held and the card's effect
        // reports CanUse; zero copies always leave it disabled.
        if (userCard.havingAmount > 0)
        {
			var cardEffect = itemData.GetCardEffect();

			isEnableButton = cardEffect.CanUse();
        }

		_buttonUse.IsEnabled = isEnableButton;
	}

	private void SelectCard(int pageIndex, int cardIndex, bool isSelect, bool isFireEvent = false)
	{
		// A page index at or past TotalPage is ignored.
		if (pageIndex < _cardPageMgr.TotalPage)
		{
			// The cast relies on every page being built from the CardPageContent prefab loaded in
			// Awake.
			CardPageContent page = (CardPageContent)_cardPageMgr.Pages[pageIndex];
			page.SelectIndex(cardIndex, isSelect, isFireEvent);
		}
	}

	private void OnUseButtonClick()
	{
        //チュートリアルのスポットライトを消す
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            TutorialManager.Instance.spotlight.Hide();
        }

        
		_selectedButton = SelectedButton.UseCard;
		Close();
	}

	private void OnCloseButtonClick()
	{
		_selectedButton = SelectedButton.Cancel;
		Close();
	}

	#region Override

	/// <summary>
	/// 選択されて閉じられた際のコールバック.
	/// </summary>
	public override void Format()
	{
		// Use passes the selected card into the shared Param and opens the confirm window, whose
		// own Format later runs onUseCard or onCancel. Cancel runs onCancel here directly.
		if (_selectedButton == SelectedButton.UseCard)
		{
            //このシーンが、2回TryPushed→Formatするって事象が起きて
            //指定したシーンの前のシーンに戻ってくるバグがあった
            //だから処理の最後でシールド張る
            ShieldManager.Instance.PersistWindowShield();

			// 確認画面を開く.
			_param.userCard = _selectedCard.card;
			CardConfirmWindow.Open(_param);
		}
		else if (_param.onCancel != null)
		{
			_param.onCancel();
		}

		// Both fields are cleared so the closed window keeps no callbacks or stale selection.
		_param = null;
		_selectedCard = null;

		base.Format();
	}

    /// <summary>
    /// 閉じるUIがタップされた際の挙動を実装してください
    /// </summary>
    public override bool TryClose()
    {
        // An outside tap is treated like the close button and ends in onCancel.
        OnCloseButtonClick();
        return true;
    }

	#endregion
}
