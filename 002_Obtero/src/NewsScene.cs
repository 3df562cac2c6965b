/*
 * News subject screen built on SubjectSceneBase: the base drives the list and detail modes, and
 * this subclass supplies the news service calls, the counts from MyUserData's newsData, and the
 * labels. Paging runs through _sinceSeqNumber, which AddList sets to the tail item's seqId; the
 * next List or Pickup request passes it, and ResetList clears it so fetching starts over. Each
 * service failure ends loading, still runs onComplete, then passes the metadata to the system
 * error handler. Read-all asks for confirmation in a dialog, then marks both the stored news and
 * the shown rows as read.
 */
using System;
using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;

public class NewsScene : SubjectSceneBase
{
	/// <summary>
	/// Null until a page has been added, and again after ResetList.
	/// </summary>
	private Nullable<int> _sinceSeqNumber;

	public override BgmId bgmId
	{
		get
		{
			return BgmId.Common;
		}
	}
	
	public override HeaderType GetHeaderType()
	{
		return HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_news");
	}
	
	protected override NaviType GetNaviType()
	{
		return NaviType.NaviWithBack;
	}

	public override NaviTab GetNaviTab()
	{
		return NaviTab.MyPage;
	}

	public override void Awake()
	{
		// The scene file's list held a NewsSubjectListItem prefab.
		listContainer.SetListItemPrefab(Resources.Load<NewsSubjectListItem>("NewsSubjectListItem"));
		base.Awake();
		WireTaps("OnClickReadAllButton"); // as the scene file wired
	}

	public override void Init()
	{
		base.Init();
		// The service is created only in Init, so list and detail requests rely on Init having run
		// first.
		_service = NewsServiceGenerated.New();
	}

	private NewsService _service;

	protected override void ResetList()
	{
		base.ResetList();
		_sinceSeqNumber = null;
	}

	protected override void GetList(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
	{
		StartLoading();

		_service.List(_sinceSeqNumber
		             , null
		             , (newsItemList) => {
			UpdateList(newsItemList, onComplete, effect, slideDirection);
			
		}, (metadata) => {
			EndLoading();
			
			if (onComplete != null)
			{
				onComplete();
			}
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	protected override void GetPickup(Action onComplete, ListEffectType effect = ListEffectType.NoEffect, SlideObject.SlideDirection slideDirection = SlideObject.SlideDirection.Left)
	{
		StartLoading();

		NewsData newsData = MyUserData.Instance.newsData;
		// Before any page is loaded, Int32.MaxValue is passed in place of a sequence id; otherwise
		// the tail seqId of the loaded list is passed. At most MAX_NEWS_COUNT ids are requested.
		var unReadIds = newsData.GetUnreadSeqIds(_sinceSeqNumber == null ? Int32.MaxValue : (int)_sinceSeqNumber, NewsService.MAX_NEWS_COUNT);

		_service.Pickup(unReadIds
		              , (newsItemList) => {
			UpdateList(newsItemList, onComplete, effect, slideDirection);
		}, (metadata) => {
			EndLoading();
			if (onComplete != null)
			{
				onComplete();
			}
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	protected override void AddList<T>(System.Collections.Generic.List<T> itemList)
	{
		base.AddList(itemList);

	  	// The cast assumes every row holds NewsItemData. On an empty list the cursor keeps its
	  	// previous value.
	  	NewsItemData oldestData = (NewsItemData)GetTailItemData();
		if (oldestData != null)
		{
			_sinceSeqNumber = oldestData.seqId;
		}
	}

	protected override void SetUpList(bool showOnlyUnread)
	{
		NewsData newsData = MyUserData.Instance.newsData;
		
		int itemCount = 0;
		int unreadCount = 0;

		if (showOnlyUnread == false)
		{
			itemCount = newsData.GetNewsCount();
			// In full mode the unread count is the total minus the read count; in unread-only mode
			// both numbers are the unread count.
			unreadCount = itemCount - newsData.GetReadNewsCount();
		}
		else
		{
			unreadCount = newsData.GetUnreadNewsCount();
			itemCount = unreadCount;
		}
		SetListHeaderParam(itemCount, unreadCount);
	}
	
	protected override void ShowDetail(int moveOffset, Obtero.Models.Data.SubjectItemDataBase itemData, SlideObject.SlideDirection direction, bool showOnlyUnread)
	{
		NewsItemData newsItemData = (NewsItemData)itemData;

		// This resolves the seqId moveOffset steps away from the current item, within either all
		// news or only unread news. For results of zero or below it returns before starting to
		// load.
		int seqId = MyUserData.Instance.newsData.GetSeqIdOffsetIndex(newsItemData.seqId, moveOffset, showOnlyUnread);
		if (seqId <= 0)
		{
			return;
		}
		StartLoading();
		
		_service.Detail(seqId
		               , (NewsItemData data) => {
			StartCoroutine(CoCreateXmlPanel(data, direction));
		},
		(metadata) => {
			EndLoading();
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});

	}

	protected override void SetUpDetail(Obtero.Models.Data.SubjectItemDataBase itemData, bool showOnlyUnread)
	{
		NewsData newsData = MyUserData.Instance.newsData;

		int unreadCount;
		if (showOnlyUnread == true)
		{
			unreadCount = newsData.GetUnreadNewsCount();
		}
		else
		{
			// Despite its name, unreadCount holds the total news count when no filter is applied,
			// so the footer shows a position out of all news.
			unreadCount = newsData.GetNewsCount();
		}

		// GetIndex is zero-based, so the first item is shown as position 1.
		int currentCount = newsData.GetIndex(itemData.seqId, showOnlyUnread) + 1;
		SetDetailFooterParam(unreadCount, currentCount);
		base.SetUpDetail(itemData, showOnlyUnread);
	}

	protected override string GetFilterOffButtonLabel()
	{
		return "btn_news_filter_off";
	}

	protected override string GetFilterOnButtonLabel()
	{
		return "btn_news_filter_on";
	}

	public void OnClickReadAllButton()
	{
		DialogWindow.Open(Localization.instance.Get("confirm")
		                  , Localization.instance.Get("news_all_mail_confirm_message")
		                  , new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel)
		                  , new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, OnClickReadAllOkButton, SeId.OK)
		                 );
	}

	public void OnClickReadAllOkButton()
	{
		MyUserData.Instance.newsData.ReadAllNews();

		var listItemParams = GetSubjectListItemParams();
		foreach(var param in listItemParams)
		{
			var itemData = param.listItemData;
			itemData.SetAlreadyRead();
		}

		// In unread-only mode every row has just become read, so the list is cleared and fetched
		// again with a slide. Otherwise the rows stay and only their read marks are refreshed.
		if(isShowOnlyUnread)
		{
			ResetList();
			SwitchUpdateList(ListEffectType.Slide, SlideObject.SlideDirection.Left);
		}
		else
		{
			UpdateAllReadState();
		}
		
		// Header counts are recomputed last, after the stored read state has changed.
		SetUpList(isShowOnlyUnread);
	}
}
