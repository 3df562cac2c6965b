/*
 * Shows friends' wishlist entries and lets the player grant an item to one or hide it. InitAsync
 * empties the collection state's wishlist and page data and asks the service for page 1 with the
 * current filter and sort. StartScene then builds rows from that state after a short delay and
 * slides them in. Each row's grant or hide button starts a coroutine that runs confirm windows,
 * the server call and the animations, then removes the row from both the container and the state
 * list. Dragging to the bottom loads the next page. A sort or filter change fetches again from
 * page 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class CollectionFriendWishlistScene : SceneRoot
{
	/// <summary>
	/// Shows the shield object for the span of a using block. Because yield break inside the block
	/// still runs Dispose, the grant and hide coroutines hide it on every early exit.
	/// </summary>
	private class ClearShield : IDisposable
	{
		/// <summary>
		/// Set once by Display and never cleared, so Display has no effect after its first call,
		/// and Dispose only hides what Display showed.
		/// </summary>
		private bool _isDisplay;

		private GameObject _shield;

		public ClearShield(GameObject shield)
		{
			_shield = shield;
		}

		public void Display()
		{
			if (!_isDisplay && _shield != null)
			{
				_isDisplay = true;
				_shield.SetActive(true);
			}
		}

		public void Dispose()
		{
			if (_isDisplay && _shield != null)
			{
				_shield.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Holds the rows; RepositionList and the grant and hide coroutines index its items by the row
	/// index that SetList handed out.
	/// </summary>
	[SerializeField]
	private PlayerFaceListContainer _listContainer;

	/// <summary>
	/// Shown whenever the wishlist is empty, either after a fetch or after the last row is removed.
	/// </summary>
	[SerializeField]
	private GameObject _noItemRoot;

	[SerializeField]
	private GameObject _footerRoot;

	[SerializeField]
	private SortInfoButton _sortInfoButton;

	[Header("演出用")]
	[SerializeField]
	private UISprite[] _grantStamps;

	/// <summary>
	/// Active only while a grant or hide coroutine runs, through ClearShield.
	/// </summary>
	[SerializeField]
	private GameObject _shield;

	/// <summary>
	/// Set when the scene is opened with the parameter 1. It makes GetCurrentFilterParam return the
	/// Granted and All filters until the player picks a filter.
	/// </summary>
	private bool _isFromGrantMail;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the list its item prefab and held the grant's two stamps.
		_listContainer.SetListItemPrefab(Resources.Load<CollectionFriendWishlistItem>("CollectionFriendWishlistItem"));
		// With no stamps serialized, two are created, since CoGrant always reads indexes 0 and 1.
		if (_grantStamps.Length == 0) _grantStamps = new UISprite[] { NGUITools.AddChild<UISprite>(gameObject), NGUITools.AddChild<UISprite>(gameObject) };
		// as the scene file wired: the footer's sort, filter and back
		WireTaps(new GameObject[] { _sortInfoButton.gameObject }, new string[] { "OnTapSort" });
		WireTaps("OnTapFilter", "OnTapBack");
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_collection_friend_wishlist");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override void Init()
	{
		base.Init();
		// Paging depends on this handler, and Format removes it again.
		_listContainer.onDragFinished += OnDragFinished;
		for (int i = 0; i < _grantStamps.Length; i++)
		{
			_grantStamps[i].gameObject.SetActive(false);
		}
		_shield.gameObject.SetActive(false);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// Only a boxed int equal to 1 sets the flag; any other value or type leaves it as it was.
		if (sceneParam is int && (int)sceneParam == 1)
		{
			_isFromGrantMail = true;
		}
	}

	public override void InitAsync(Action onComplete)
	{
		// Clears the old rows first, so a failed fetch leaves the list empty.
		_listContainer.Clear();
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Collection_Sort))
		{
			_footerRoot.SetActive(true);
			UpdateFooter();
		}
		else
		{
			_footerRoot.SetActive(false);
		}
		CollectionService collectionService = CollectionServiceGenerated.New();
		// The state is reset before the request, so a reply for page 1 fills an empty list and
		// OnDragFinished sees no stale page data.
		collectionService.GetState().friendWishlistList = new List<UserCollectionWishlistDetailData>();
		collectionService.GetState().friendWishlistPageData = null;
		collectionService.WishlistFriendListInfo(1, (int)GetCurrentFilterParam().teamFilter, (int)GetCurrentFilterParam().friendFilter, GetCurrentSortColumn(), MyUserData.Instance.collectionWishlistSort.order, delegate
		{
			_noItemRoot.SetActive(collectionService.GetState().friendWishlistList.Count == 0);
			// base.InitAsync runs on success and on error alike, so scene loading goes on either
			// way; on error the empty marker is left unchanged.
			base.InitAsync(onComplete);
		}, delegate(Metadata meta)
		{
			base.InitAsync(onComplete);
			Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	public override void StartScene()
	{
		base.StartScene();
		CollectionState collectionState = CollectionServiceGenerated.New().GetState();
		// Reads the list that InitAsync filled. When it is empty, no rows are built, and the empty
		// marker is already shown.
		if (collectionState.friendWishlistList.Count > 0)
		{
			StartCoroutine(CoSetThenSlideList());
		}
	}

	private IEnumerator CoSetThenSlideList()
	{
		// Waits 0.1 seconds before filling the container, then slides the new rows in from the
		// right.
		yield return new WaitForSeconds(0.1f);
		SetList();
		_listContainer.StartSlide(SlideObject.SlideDirection.Left, 3);
	}

	/// <summary>
	/// Rebuilds every row from the whole state list, so after a page load the earlier pages are
	/// built again. Each row's index i is its position in the container, and the callbacks send it
	/// back.
	/// </summary>
	private void SetList()
	{
		CollectionState state = CollectionServiceGenerated.New().GetState();
		List<ListItemParam> list = new List<ListItemParam>();
		for (int i = 0; i < state.friendWishlistList.Count; i++)
		{
			ListItemParam item = new ListItemParam(new CollectionFriendWishlistItem.Param
			{
				index = i,
				userWishlistData = state.friendWishlistList[i],
				onGrantWishlistButtonClick = delegate(int selectedIndex, UserCollectionWishlistDetailData selectedData)
				{
					StartCoroutine(CoGrant(selectedIndex, selectedData));
				},
				onCloseWishlistButtonClick = delegate(int selectedIndex, UserCollectionWishlistDetailData selectedData)
				{
					StartCoroutine(CoClose(selectedIndex, selectedData));
				}
			}, null);
			list.Add(item);
		}
		_listContainer.Set<CollectionFriendWishlistItem>(list, false);
		_listContainer.LoadAvatarFace(0, 100);
	}

	/// <summary>
	/// Grant flow: ownership check, amount picker, final confirm, server grant, stamp animation,
	/// then rest-amount update and result dialog, and removal if the wish is fulfilled or was
	/// already granted. Each wait loop polls a flag that a callback clears, and shouldBreak ends
	/// the flow.
	/// </summary>
	private IEnumerator CoGrant(int selectedIndex, UserCollectionWishlistDetailData selectedData)
	{
		using (ClearShield shield = new ClearShield(_shield))
		{
			shield.Display();
			bool waitFrame = true;
			bool shouldBreak = false;
			int grantRequestAmount = 0;
			int grantResultAmount = 0;
			ListItemBase selectedItem = _listContainer.items[selectedIndex];
			ItemData selectedItemData = MasterDataManager.GetItem(selectedData.itemId);
			// A wish with no rest amount counts as 1, which matters when the granted amount is
			// later compared with it.
			int restAmount = ((!selectedData.restAmount.HasValue) ? 1 : selectedData.restAmount.Value);
			bool effectAllGranted = false;
			bool effectAlreadyGranted = false;
			// With none of the item owned, only a notice is shown and nothing is sent.
			if (MyUserData.Instance.GetItemHavingAmount(selectedData.itemId) <= 0)
			{
				DialogWindow.Open(Localization.instance.Get("collection_friend_wishlist_shortage_goods_title"), Localization.instance.Get("collection_friend_wishlist_shortage_goods_message"), null, null, null, false, null);
				yield break;
			}
			waitFrame = true;
			// The picker's amount callback (its last argument) both continues the flow and records
			// the amount; the close button stops it.
			CollectionWishlistConfirmWindow.Open(CollectionWishlistConfirmWindow.PopupType.WishlistGrantConfirm, selectedData.itemId, restAmount, new Button.ButtonParams(Button.CommonButtonSpriteName.Close, delegate
			{
				waitFrame = false;
				shouldBreak = true;
			}), new Button.ButtonParams("btn_txt_present", null, SeId.Button, true), null, delegate(int amount)
			{
				waitFrame = false;
				grantRequestAmount = amount;
			});
			while (waitFrame)
			{
				yield return null;
			}
			if (shouldBreak)
			{
				yield break;
			}
			waitFrame = true;
			string title = Localization.instance.Get("collection_friend_wishlist_grant_confirm_title");
			string message = Localization.instance.Get("collection_friend_wishlist_grant_confirm_message");
			// The confirm text is filled with the item name and the chosen amount.
			message = string.Format(message, selectedItemData.name, grantRequestAmount);
			DialogWindow.Open(title, message, new Button.ButtonParams(Button.CommonButtonSpriteName.Close, delegate
			{
				waitFrame = false;
				shouldBreak = true;
			}), new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, delegate
			{
				waitFrame = false;
			}, SeId.Button, true), null, false, null);
			while (waitFrame)
			{
				yield return null;
			}
			if (shouldBreak)
			{
				yield break;
			}
			waitFrame = true;
			// The grant is fully done when the server reports exactly the remaining amount; for
			// example, rest 3 and result 3 slides the row off, while result 2 keeps it.
			CollectionServiceGenerated.New().WishlistGrant(selectedData.id, grantRequestAmount, delegate(int amount)
			{
				waitFrame = false;
				grantResultAmount = amount;
				if (grantResultAmount == restAmount)
				{
					effectAllGranted = true;
				}
			}, delegate(Metadata errorData)
			{
				// The flow waits until the error message has been closed before it continues.
				Singleton<SystemMessageManager>.Instance.HandleError(errorData, delegate
				{
					waitFrame = false;
				});
				// An already-granted error still removes the row, without stamps; any other error
				// stops the flow.
				if (errorData.error.id == (int)ErrorData.ErrorId.CollectionHasGranted)
				{
					effectAlreadyGranted = true;
				}
				else
				{
					shouldBreak = true;
				}
			});
			while (waitFrame)
			{
				yield return null;
			}
			if (shouldBreak)
			{
				yield break;
			}
			// Stamp animation, only when something was granted. Stamp 0 shrinks from 2.4 to 1 over
			// 0.3 seconds. After 0.2 seconds the row rocks +8, -8 and back to 0 degrees, 0.1
			// seconds per step, while stamp 1 grows from 1.2 to 2.4 and fades its alpha from 0.5
			// to 0.3.
			if (grantResultAmount > 0)
			{
				_grantStamps[0].transform.position = selectedItem.transform.position;
				_grantStamps[1].transform.position = selectedItem.transform.position;
				_grantStamps[0].gameObject.SetActive(true);
				_grantStamps[0].color = Color.white;
				_grantStamps[0].transform.localScale = new Vector3(2.4f, 2.4f, 1f);
				_grantStamps[0].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutExpo);
				float waitSecond = 0f;
				while (waitSecond <= 0.2f)
				{
					yield return null;
					waitSecond += Time.deltaTime;
				}
				waitFrame = true;
				DOTween.Sequence().Append(selectedItem.transform.DORotate(new Vector3(0f, 0f, 8f), 0.1f)).Append(selectedItem.transform.DORotate(new Vector3(0f, 0f, -8f), 0.1f))
					.Append(selectedItem.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f))
					.OnComplete(delegate
					{
						waitFrame = false;
					});
				_grantStamps[1].gameObject.SetActive(true);
				_grantStamps[1].color = new Color(1f, 1f, 1f, 0.5f);
				_grantStamps[1].transform.localScale = new Vector3(1.2f, 1.2f, 1f);
				_grantStamps[1].transform.DOScale(new Vector3(2.4f, 2.4f, 1f), 0.3f);
				DOTween.ToAlpha(() => _grantStamps[1].color, delegate(Color x)
				{
					_grantStamps[1].color = x;
				}, 0.3f, 0.1f);
				// The rocking sequence's OnComplete ends this wait, so the echo stamp hides when
				// the row is level again.
				while (waitFrame)
				{
					yield return null;
				}
				_grantStamps[1].gameObject.SetActive(false);
				waitSecond = 0f;
				while (waitSecond <= 0.2f)
				{
					yield return null;
					waitSecond += Time.deltaTime;
				}
				_grantStamps[0].gameObject.SetActive(false);
			}
			// Lowers the row's own rest amount by what was granted; for example, 5 minus 2 leaves
			// 3. A null rest amount stays null.
			CollectionFriendWishlistItem.Param param = (CollectionFriendWishlistItem.Param)selectedItem.currentListItemParam.val;
			if (param.userWishlistData.restAmount.HasValue)
			{
				UserCollectionWishlistDetailData userCollectionWishlistDetailData = param.userWishlistData;
				int? previousRestAmount = userCollectionWishlistDetailData.restAmount;
				userCollectionWishlistDetailData.restAmount = ((!previousRestAmount.HasValue) ? null : new int?(previousRestAmount.GetValueOrDefault() - grantResultAmount));
			}
			// The player's stock of the item went down, so every row re-reads its owned amount.
			UpdateItemHavingAmount();
			if (grantResultAmount > 0)
			{
				string resultMessage = Localization.instance.Get("collection_friend_wishlist_grant_result_message_with_amount");
				resultMessage = string.Format(resultMessage, selectedItemData.name, grantResultAmount);
				DialogWindow.Open(Localization.instance.Get("collection_friend_wishlist_grant_result_title"), resultMessage, null, null, null, false, null);
			}
			if (effectAllGranted)
			{
				// A fulfilled wish first slides 1000 units left over 0.2 seconds.
				float fromX = selectedItem.transform.localPosition.x;
				float toX = fromX - 1000f;
				waitFrame = true;
				selectedItem.transform.DOLocalMoveX(toX, 0.2f).SetEase(Ease.InExpo).OnComplete(delegate
				{
					waitFrame = false;
				});
				while (waitFrame)
				{
					yield return null;
				}
			}
			// Row removal. If a row follows, the selected row is pushed a further 1000 left and
			// each later row moves up by the gap to the next row over 0.4 seconds. For example,
			// selected y = -200 and next y = -400 give diffY = 200. After that the row leaves both
			// the container and the state list.
			if (effectAllGranted || effectAlreadyGranted)
			{
				if (selectedIndex < _listContainer.items.Count - 1)
				{
					selectedItem.transform.localPosition = new Vector3(selectedItem.transform.localPosition.x - 1000f, selectedItem.transform.localPosition.y, selectedItem.transform.localPosition.z);
					ListItemBase nextItem = _listContainer.items[selectedIndex + 1];
					float diffY = selectedItem.transform.localPosition.y - nextItem.transform.localPosition.y;
					for (int index = selectedIndex + 1; index < _listContainer.items.Count; index++)
					{
						ListItemBase item = _listContainer.items[index];
						float fromY = item.transform.localPosition.y;
						float toY = fromY + diffY;
						item.transform.DOLocalMoveY(toY, 0.4f).SetEase(Ease.OutExpo);
					}
					float waitSecond = 0f;
					while (waitSecond <= 0.4f)
					{
						yield return null;
						waitSecond += Time.deltaTime;
					}
				}
				_listContainer.RemoveItemAt(selectedIndex);
				CollectionServiceGenerated.New().GetState().friendWishlistList.Remove(selectedData);
				// Renumbers the remaining rows, or shows the empty marker when none are left.
				RepositionList();
				// Pulls the scroll view back inside its content after the list got shorter.
				_listContainer.GetScrollView().RestrictWithinBounds(false);
			}
		}
	}

	/// <summary>
	/// Hide flow: confirm, server close, result dialog, then the same removal steps as a completed
	/// grant, without the slide-off.
	/// </summary>
	private IEnumerator CoClose(int selectedIndex, UserCollectionWishlistDetailData selectedData)
	{
		using (ClearShield shield = new ClearShield(_shield))
		{
			shield.Display();
			bool waitFrame = true;
			bool shouldBreak = false;
			ListItemBase selectedItem = _listContainer.items[selectedIndex];
			waitFrame = true;
			CollectionWishlistConfirmWindow.Open(CollectionWishlistConfirmWindow.PopupType.WishlistCloseConfirm, selectedData.itemId, 0, new Button.ButtonParams(Button.CommonButtonSpriteName.Close, delegate
			{
				waitFrame = false;
				shouldBreak = true;
			}), new Button.ButtonParams("btn_txt_hide", delegate
			{
				waitFrame = false;
			}));
			while (waitFrame)
			{
				yield return null;
			}
			if (shouldBreak)
			{
				yield break;
			}
			waitFrame = true;
			CollectionServiceGenerated.New().WishlistClose(selectedData.id, delegate
			{
				waitFrame = false;
			}, delegate(Metadata meta)
			{
				// Unlike the grant flow, the wait ends at once on error while the message is being
				// shown.
				waitFrame = false;
				shouldBreak = true;
				Singleton<SystemMessageManager>.Instance.HandleError(meta);
			});
			while (waitFrame)
			{
				yield return null;
			}
			if (shouldBreak)
			{
				yield break;
			}
			DialogWindow.Open(Localization.instance.Get("collection_friend_wishlist_hide_result_title"), Localization.instance.Get("collection_friend_wishlist_hide_result_message"), null, null, null, false, null);
			// With a row below, the rows close the gap over 0.4 seconds. The last row is removed
			// with no animation.
			if (selectedIndex < _listContainer.items.Count - 1)
			{
				selectedItem.transform.localPosition = new Vector3(selectedItem.transform.localPosition.x - 1000f, selectedItem.transform.localPosition.y, selectedItem.transform.localPosition.z);
				ListItemBase nextItem = _listContainer.items[selectedIndex + 1];
				float diffY = selectedItem.transform.localPosition.y - nextItem.transform.localPosition.y;
				for (int index = selectedIndex + 1; index < _listContainer.items.Count; index++)
				{
					ListItemBase item = _listContainer.items[index];
					float fromY = item.transform.localPosition.y;
					float toY = fromY + diffY;
					item.transform.DOLocalMoveY(toY, 0.4f).SetEase(Ease.OutExpo);
				}
				float waitSecond = 0f;
				while (waitSecond <= 0.4f)
				{
					yield return null;
					waitSecond += Time.deltaTime;
				}
			}
			_listContainer.RemoveItemAt(selectedIndex);
			CollectionServiceGenerated.New().GetState().friendWishlistList.Remove(selectedData);
			RepositionList();
			_listContainer.GetScrollView().RestrictWithinBounds(false);
		}
	}

	/// <summary>
	/// Refetches page 1 for a new sort or filter. The state is emptied first, and the rows are
	/// cleared and rebuilt only on success; on error only the message is shown.
	/// </summary>
	private void RefreshWishList()
	{
		CollectionService collectionService = CollectionServiceGenerated.New();
		collectionService.GetState().friendWishlistPageData = null;
		collectionService.GetState().friendWishlistList = new List<UserCollectionWishlistDetailData>();
		CollectionServiceGenerated.New().WishlistFriendListInfo(1, (int)GetCurrentFilterParam().teamFilter, (int)GetCurrentFilterParam().friendFilter, GetCurrentSortColumn(), MyUserData.Instance.collectionWishlistSort.order, delegate
		{
			bool hasWishes = collectionService.GetState().friendWishlistList.Count != 0;
			_listContainer.Clear();
			if (hasWishes)
			{
				StartCoroutine(CoSetThenSlideList());
			}
			_noItemRoot.SetActive(!hasWishes);
		}, delegate(Metadata metadata)
		{
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	/// <summary>
	/// Sort types other than the two listed fall back to CollectionRequest.
	/// </summary>
	private CollectionService.SortColumn GetCurrentSortColumn()
	{
		switch (MyUserData.Instance.collectionWishlistSort.type)
		{
		case SortType.Collection:
			return CollectionService.SortColumn.Collection;
		case SortType.CollectionRequest:
			return CollectionService.SortColumn.CollectionRequest;
		default:
			return CollectionService.SortColumn.CollectionRequest;
		}
	}

	/// <summary>
	/// Returns the saved filter. While the scene was opened from a grant mail, the Granted friend
	/// filter and All team filter are used instead.
	/// </summary>
	private CollectionFriendWishListFilterWindow.SceneParam GetCurrentFilterParam()
	{
		CollectionFriendWishListFilterWindow.SceneParam result = MyUserData.Instance.collectionFriendWishListFilterParam;
		if (_isFromGrantMail)
		{
			result.friendFilter = CollectionFriendWishListFilterWindow.FriendFilter.Granted;
			result.teamFilter = CollectionFriendWishListFilterWindow.TeamFilter.All;
		}
		return result;
	}

	private void UpdateItemHavingAmount()
	{
		// Every row is assumed to be a CollectionFriendWishlistItem, as SetList creates them.
		foreach (ListItemBase item in _listContainer.items)
		{
			((CollectionFriendWishlistItem)item).RefreshItemAmount();
		}
	}

	/// <summary>
	/// With rows left, repositions them and gives each its new position as its index. Without that,
	/// the grant and hide callbacks would look up the wrong entry after a removal.
	/// </summary>
	private void RepositionList()
	{
		if (_listContainer.items.Count == 0)
		{
			_noItemRoot.SetActive(true);
			return;
		}
		_listContainer.RepositionCustom(true, false);
		for (int i = 0; i < _listContainer.items.Count; i++)
		{
			CollectionFriendWishlistItem collectionFriendWishlistItem = (CollectionFriendWishlistItem)_listContainer.items[i];
			collectionFriendWishlistItem.UpdateIndex(i);
		}
	}

	private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
	{
		CollectionService collectionService = CollectionServiceGenerated.New();
		CollectionState state = collectionService.GetState();
		// Loads the next page only when page data exists, pages remain, no scene change is
		// underway, and the view has been dragged to the bottom. For example, page 2 of 5 requests
		// nextPage.
		if (state.friendWishlistPageData != null && state.friendWishlistPageData.currentPage < state.friendWishlistPageData.lastPage && !Singleton<SceneManager>.Instance.isChanging && verticalScrollValue >= 1f)
		{
			collectionService.WishlistFriendListInfo(state.friendWishlistPageData.nextPage, (int)GetCurrentFilterParam().teamFilter, (int)GetCurrentFilterParam().friendFilter, GetCurrentSortColumn(), MyUserData.Instance.collectionWishlistSort.order, delegate
			{
				// The reply can come after the scene object is destroyed, and Unity's null
				// comparison catches that case.
				if (this == null)
				{
					return;
				}
				SetList();
				_listContainer.RepositionCustom(true, false);
			}, delegate(Metadata meta)
			{
				if (this == null)
				{
					return;
				}
				Singleton<SystemMessageManager>.Instance.HandleError(meta);
			});
		}
	}

	private void UpdateFooter()
	{
		_sortInfoButton.SetSprite(MyUserData.Instance.collectionWishlistSort);
	}

	private void OnChangeSort(SortUtil.SortInfo sortInfo)
	{
		// Saves the sort, then updates the footer button before fetching again.
		MyUserData.Instance.collectionWishlistSort = sortInfo;
		UpdateFooter();
		RefreshWishList();
	}

	private void OnTapSort()
	{
		SortSettingMenuWindow.Open(new SortSettingMenuWindow.Param(Obtero.Const.collectionWishlistSelectSortType, OnChangeSort, MyUserData.Instance.collectionWishlistSort));
	}

	private void OnChangeFilter(CollectionFriendWishListFilterWindow.SceneParam sceneParam)
	{
		MyUserData.Instance.collectionFriendWishListFilterParam = sceneParam;
		// An explicit filter choice ends the grant-mail override.
		_isFromGrantMail = false;
		RefreshWishList();
	}

	private void OnTapFilter()
	{
		CollectionFriendWishListFilterWindow.Open(OnChangeFilter, MyUserData.Instance.collectionFriendWishListFilterParam.teamFilter, MyUserData.Instance.collectionFriendWishListFilterParam.friendFilter);
	}

	private void OnTapBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		// With sorting enabled, the footer carries sort, filter and back, so the navigation bar is
		// left empty.
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Collection_Sort))
		{
			return CommonScene.NaviType.Empty;
		}
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}

	public override void Format()
	{
		// Removes the handler that Init added.
		_listContainer.onDragFinished -= OnDragFinished;
		base.Format();
	}

	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty);
	}
}
