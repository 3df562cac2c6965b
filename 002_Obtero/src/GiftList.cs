/*
 * Scrollable list of gift rows. RefreshList turns scrolling off below two gifts and rebuilds the
 * rows: when active, it waits one frame and slides the rows in, and when inactive it builds them
 * at once. Row taps reach onSelectGift with the row's value cast to UserGiftLargeData.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 受取可能なプレゼント一覧
/// </summary>
public class GiftList : ListContainerBase {
	// スクロールができるようになるアイテム数
	private const int scrollEnableListItemNum = 2;
	
	// 箱が触られた時のイベント(@note OW-24)
	public delegate void OnSelectGift(Obtero.Models.Data.UserGiftLargeData giftData);
	public event OnSelectGift onSelectGift;

	/// <summary>
	/// 指定されたプレゼント一覧でリストを更新する
	/// </summary>
	public void RefreshList(System.Collections.Generic.List<Obtero.Models.Data.UserGiftDetailData> gifts)
	{
		// アイテム数が少ない時はスクロールをオフにする
		if (gifts != null)
		{
			UIScrollView scrollView = this.GetScrollView();
			if (scrollView != null)
			{
				// With 1 gift scrolling is off; with 2 or more it is on.
				scrollView.enabled = scrollEnableListItemNum <= gifts.Count;
			}
		}

		// リストを再生成(@note OW-26)
		if (this.gameObject.activeInHierarchy)
		{
			// Unity cannot start a coroutine on an inactive object, so the inactive branch below
			// rebuilds at once without the slide.
			StartCoroutine(CoRefreshList(gifts));
		}
		else
		{
			base.Clear();
			if (gifts != null)
			foreach( Obtero.Models.Data.UserGiftDetailData gift in gifts )
			{
				base.CreateListItem<GiftListItem>(true).SetUp(gift, OnSelectHook);
			}
		}
    }
    private IEnumerator CoRefreshList(System.Collections.Generic.List<Obtero.Models.Data.UserGiftDetailData> gifts)
	{
		Clear();
		yield return 0;
		if (gifts != null)
		foreach( Obtero.Models.Data.UserGiftDetailData gift in gifts )
		{
			this.CreateListItem<GiftListItem>(false).SetUp(gift, OnSelectHook);
        }
        StartSlide(SlideObject.SlideDirection.Left, 10, false);
    }

	// プレゼントのアイコンが触られた時
	private void OnSelectHook(System.Object val)
	{
		if (onSelectGift != null) {
			// If the value is not a UserGiftLargeData, `as` yields null and handlers receive null.
			onSelectGift((val as Obtero.Models.Data.UserGiftLargeData));
		}
	}
}
