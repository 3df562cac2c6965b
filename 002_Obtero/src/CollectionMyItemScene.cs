/*
 * Runs the player's own collection screen: a list of collections, a detail view of one
 * collection's tasks, and an item wishlist. InitAsync fetches the wishlist before it sets up the
 * list, except in the first tutorial, and StartScene slides the list in. Picking a collection
 * opens its detail, and a task opens its reward window. That window's exchange button leads
 * through a confirmation to the server call and then to the exchange animation, which hides this
 * UI and later restores it. Tapping an item opens a wishlist popup, and _requestCollectionItem
 * holds that item for the add or cancel call.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
public class CollectionMyItemScene : SceneRoot
{
	public override void Awake ()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake ();
	}

	private delegate void OnComplete();
	private const float _requestGuideShowProbability = 0.5f;

	[SerializeField]
	private CollectionView _collectionView;
	[SerializeField]
	private CollectionDetailView _detailView;
	[SerializeField]
	private SlideInOutObject _collectionHeader;
	[SerializeField]
	private UnityEngine.GameObject _uiRoot;
	[SerializeField]
	private UIAtlas _buttonAtlas;
	
	/// <summary>
	/// True for the whole exchange animation; OnBackScene ignores back taps while it is set.
	/// </summary>
	private bool _isPlayingExchangeAnimation;

	private CharacterSerifScene _characterSerif;
	
	private CollectionScene _collectionScene;
	
	/// <summary>
	/// Callback stored by PlayExchangeAnimation. It runs once when the animation ends and is then
	/// cleared.
	/// </summary>
	private OnComplete _onExchangeComplete;
	
	/// <summary>
	/// Set after a successful server exchange, so going back from the detail view refreshes the
	/// list; OnBackScene clears it.
	/// </summary>
	private bool _exchangedCollection = false;

	private CollectionTopScene _collectionTopScene;

	/// <summary>
	/// Item of the open wishlist popup. RequestCollectionItem and CancelCollectionItemRequest read
	/// it, and every close button clears it.
	/// </summary>
	private CollectionItemData _requestCollectionItem;
	
	/// <summary>
	/// Collection shown in the detail view, set by ShowDetail.
	/// </summary>
	private CollectionData _collection;

	/// <summary>
	/// Header title, set by ShowCollectionUI or ShowDetail; while it is null or empty, GetHeader
	/// falls back to the default title key.
	/// </summary>
	private string _header;

	public override string GetHeader ()
	{
		if (string.IsNullOrEmpty (_header)) {
			return Localization.instance.Get ("header_collection_my_item");
		}
		return _header;
	}
	
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	/// <summary>
	/// Starts with the list UI on, the detail hidden and the header slid out, so StartScene can
	/// slide the header in.
	/// </summary>
	public override void Init ()
	{
		_uiRoot.SetActive (true);
		_detailView.gameObject.SetActive (false);
		_collectionHeader.SlideOut (true);
		base.Init ();
	}

	public override void InitAsync (Action onComplete)
	{
		_characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();		
		_collectionTopScene = SceneManager.Instance.GetActiveScene<CollectionTopScene>();
		// The first tutorial needs no wishlist, so the list is set up and init finishes at once.
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			this._collectionView.SetActive (true);
			this._collectionView.Setup (OnSelectCollection, OnCollectionItemClick);
			base.InitAsync (onComplete);
			return;
		}
		
		// Both callbacks of the wishlist fetch report to the task; the success one reports a
		// success Metadata.
		Task<object>.OnStartTaskDelegate fetchWishlist = (Task<object>.Callbacks callbacks, object result) => {
			CollectionServiceGenerated.New ().WishlistListInfo(() => {
				callbacks.onFinish (Metadata.CreateSuccess ());
			}, 
			(Metadata meta) => {
					callbacks.onFinish(meta);
			});
		};
	
		Task<object> task = new Task<object> ();
		task.Add (fetchWishlist);
		// Setup sends collection taps to OnSelectCollection and item taps to
		// OnCollectionItemClick.
		task.OnFinish (() => {
			this._collectionView.SetActive (true);
			this._collectionView.Setup (OnSelectCollection, OnCollectionItemClick);
			base.InitAsync (onComplete);
		});
		task.Start();
	}

	public override void StartScene ()
	{
		base.StartScene ();
		this._collectionScene = SceneManager.Instance.GetActiveScene<CollectionScene> ();
		// The top scene's back handler and back button are changed only when the parent collection
		// scene is active.
		if (this._collectionScene != null) {
			this._collectionTopScene.onGlobalBack = OnBackScene;
			this._collectionTopScene.SetGlobalNaviBackButton(true);			
		}
		this._collectionHeader.SlideIn (false, null);
		this.ShowCollectionUI ();
		// OnListSlideComplete unsubscribes itself, so it runs for this first slide only, not for
		// the slide after the expired dialog.
		this._collectionView.collectionListContainer.onSlideComplete += OnListSlideComplete;
		this._collectionView.SetListThenSlide ();
	}

	private void OnListSlideComplete ()
	{
		this._collectionView.collectionListContainer.onSlideComplete -= OnListSlideComplete;
		// In the tutorial, spotlights the detail button of the first list item and then changes
		// that button's layer through the tutorial manager.
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			var listItem = (CollectionListItem)this._collectionView.collectionListContainer.items [0];
			var button = listItem.detailButton;
			var tutorialManager = TutorialManager.Instance;
            tutorialManager.spotlight.Show(button.transform,
						() => tutorialManager.ChangeLayer(button.gameObject, false),
						delay: 0f, sizeRate: 1.2f);
		}
	}

	/// <summary>
	/// Returns to the list state: hides the detail, resets the header title and plays the list
	/// speech.
	/// </summary>
	private void ShowCollectionUI ()
	{
		_detailView.gameObject.SetActive (false);
		_header = Localization.instance.Get ("header_collection_my_item");
		ChangeHeader();
		ShowMyCollectionSerif ();
	}

	/// <summary>
	/// Shown for a collection that is no longer open; closing the OK dialog slides the list in
	/// again.
	/// </summary>
	private void ExpiredCollection (CollectionData collection)
	{
		var title = Localization.instance.Get ("collection_expired_title");
		var message = Localization.instance.Get ("collection_expired_message");
		var closeButtonParam = new Button.ButtonParams (
			Button.CommonButtonSpriteName.Ok,
			playSound: SeId.Button
		);
		DialogWindow.Open (title, message, closeButtonParam, null, () => {
			this._collectionView.SetListThenSlide ();
		});
	}

	/// <summary>
	/// Swaps the list for the detail view, and the header shows the collection title until
	/// ShowCollectionUI resets it. Reward taps in the detail go to OnShowIncentive.
	/// </summary>
	private void ShowDetail (CollectionData collection)
	{
		this._collectionView.SetActive (false);
		this._detailView.gameObject.SetActive (true);
		this._detailView.Setup (collection, this.OnShowIncentive);
		this._header = collection.title;
		this._collection = collection;
		ChangeHeader();
		ShowCollectionDetailSerif ();
	}

	private void CompleteTask (CollectionTaskData task)
	{
		// In the first tutorial the exchange is animated without a server call.
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			TutorialManager.Instance.spotlight.Hide ();
			PlayExchangeAnimation (task, 
				onComplete: () => {
				    this._detailView.Refresh ();
				}
			);
			return;
		}

		// On success the flag is set before the animation, and the detail view refreshes once the
		// animation ends. On failure only the error is handled.
		CollectionServiceGenerated.New().Complete(task.id,
			() => {
				this._exchangedCollection = true;
				this.PlayExchangeAnimation (task,
					onComplete: () => {
						this._detailView.Refresh();
					}
				);
			}
		,
		(Metadata metadata) => {
			SystemMessageManager.Instance.HandleError(metadata);
		});
	}

	/// <summary>
	/// In the first tutorial the reward and items come from the tutorial state; otherwise they come
	/// from the task's collection and incentive. The three callbacks run at fade-in, at fade-out
	/// and at the end.
	/// </summary>
	private void PlayExchangeAnimation (CollectionTaskData task, OnComplete onComplete = null)
	{
		this._isPlayingExchangeAnimation = true;
		this._onExchangeComplete = onComplete;
		var collectionItems = new List<CollectionItemData>();
		CollectionTaskIncentiveData incetive = null;
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();
			collectionItems = new List<CollectionItemData>(){ state.collectionItem };
			incetive = state.collectionTaskIncentive;
		} else {
			collectionItems = task.GetCollection ().GetCollectionItemList ();
			incetive = task.GetIncentive ();
		}
		var playerData = PlayerAvatarAnimationData.Create<PlayerLargeData>(
			MyUserData.Instance.mainPlayer, 
			PlayerAvatarAnimationData.CostumeType.Normal
		);
		CollectionExchangeAnimationScene.Play(
			MyUserData.Instance.mainPlayer.fieldingPositionType,
			playerData,
			collectionItems,
			incetive,
			OnExchangeFadeInComplete,
			OnExchangeFadeOutComplete,
			OnExchangeAnimationComplete
		);
	}

	/// <summary>
	/// In the tutorial a closing talk leads on to MyPageScene. The stored callback still runs, and
	/// the flag clears last, so back taps stay blocked until then.
	/// </summary>
	private void OnExchangeAnimationComplete ()
	{
		if (MyUserData.Instance.IsInFirstTutorial ()) {		
			var tutorialManager = TutorialManager.Instance;
			tutorialManager.RevertLayer();
			
			CharacterStoryMaker maker = new CharacterStoryMaker (120, CharacterType.Npc, CharacterStanding.Left);
			maker.AddSerif (Localization.instance.Get ("tut_serif_collection_exchange_after_1"), CharacterExpression.Joy);
			var story = maker.GetStoryData ();
			TalkBase.TalkCompleteDelegate onComplete = () => {			
				this.ChangeWithLoadingScene (typeof(MyPageScene), false, null);
			};
			var buttonParam = new Button.ButtonParamsForLabelText (Localization.instance.Get ("tut_button_collection_exchange_after"));
			TalkLargeScene.Open (story, onComplete, null, TalkSceneBase.CloseType.Auto, true, buttonParam);
		}
		if (this._onExchangeComplete != null) {
			this._onExchangeComplete ();
			// Cleared after the call so that a later animation end cannot run it a second time.
			this._onExchangeComplete = null;
		}
		this._isPlayingExchangeAnimation = false;
	}

	private void OnExchangeFadeInComplete ()
	{
		// The fade-in hides this scene, the parent UI (when one is active) and the common header
		// scene; the fade-out restores the same set.
		this._uiRoot.SetActive (false);
		if (this._collectionScene != null) {
			this._collectionScene.ActiveUI (false);
		}
		SceneManager.Instance.RemoveScene<CommonScene>(false);
	}

	private void OnExchangeFadeOutComplete ()
	{
		this._uiRoot.SetActive (true);
		if (this._collectionScene != null) {
			this._collectionScene.ActiveUI (true);
		}
		SceneManager.Instance.AddScene<CommonScene>(null, null, false);
	}

	/// <summary>
	/// The tutorial spotlight is hidden first, so it goes away even when the collection has
	/// expired.
	/// </summary>
	private void OnSelectCollection (CollectionData collection)
	{
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			TutorialManager.Instance.spotlight.Hide ();
		}
		
		if (!collection.IsOpen ()) {
			this.ExpiredCollection (collection);
			return;
		}
		this.ShowDetail (collection);
	}

	/// <summary>
	/// enableExchange comes from OnShowIncentive. In the tutorial the task completes with no check
	/// and no confirmation; otherwise a task that is not yet complete gets only a notice dialog.
	/// </summary>
	private void OnExchange (CollectionTaskData task, bool enableExchange)
	{
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			this.CompleteTask (task);
			return;
		}
		if (!enableExchange) {
			var title = Localization.instance.Get ("collection_cant_exchange_title");
			var message = Localization.instance.Get ("collection_cant_exchange_message");
			DialogWindow.Open (title, message);
			return;
		}
		this.ConfirmThenExchangeCollection (task);
	}

	private void ConfirmThenExchangeCollection (CollectionTaskData task)
	{
		var title = Localization.instance.Get ("collection_exchange_confirm_title");
		var message = Localization.instance.Get ("collection_exchange_confirm_message");
		// The confirmation message is formatted with the reward's product name.
		var productName = task.GetIncentive ().GetProductName ();
		message = string.Format (message, productName);
		var cancelButtonParam = new Button.ButtonParams (
			Button.CommonButtonSpriteName.No,
			playSound: SeId.Cancel
		);
		// Only Yes runs CompleteTask; No has no click handler and just closes the dialog.
		var okButtonParam = new Button.ButtonParams (
			Button.CommonButtonSpriteName.Yes,
			() => {
				this.CompleteTask (task);
			},
			SeId.OK,
			true
		);
		DialogWindow.Open (title, message, cancelButtonParam, okButtonParam, null, true);
	}

	private void OnShowIncentive (CollectionTaskData task)
	{
		// Exchange is allowed when the logic reports the task complete. The tutorial forces it on
		// and starts a coroutine that spotlights the reward window's button.
		var enableExchange = CollectionLogic.Instance.IsCompleteCollectionTask (task.id);
		CollectionTaskIncentiveData incentive = null;
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			FirstTutorialState state = TutorialServiceGenerated.New().GetFirstTutorialState();
			TutorialManager.Instance.spotlight.Hide ();
			enableExchange = true;
			StartCoroutine (WaitItemDialogWindow ());
			incentive = state.collectionTaskIncentive;
			
		} else {
			incentive = task.GetIncentive ();
		}
		var i = incentive;
		var buttonSpriteName = "btn_txt_exchange";
		Action onClicked = () => {
			this.OnExchange (task, enableExchange);
		};
		// enableExchange sets the sound, priority and colour of the single exchange button. A
		// disabled button still calls OnExchange, which then shows the notice.
		var seId = enableExchange ? SeId.OK : SeId.Cancel;
		var isPriority = enableExchange;
		var atlas = this._buttonAtlas;
		var isNeedFade = enableExchange;
		var buttonParam = new Button.ButtonParams (
			buttonSpriteName,
			onClicked,
			seId,
			isPriority,
			atlas,
			colorEnable: isNeedFade 
		);
		OpenProductDetailWindow (i, buttonParam);
	}
	
	/// <summary>
	/// Polls at each end of frame until the item dialog is active, waits one second, then
	/// spotlights the dialog's other action button.
	/// </summary>
	IEnumerator WaitItemDialogWindow ()
	{
		EquipItemDialogWindow window = null;
		while (window == null) {
			yield return new WaitForEndOfFrame ();
			window = SceneManager.Instance.GetActiveScene<EquipItemDialogWindow>();
		}
		
		yield return new WaitForSeconds (1f);
		var button = window.GetAnotherActionButton ();
		var tutorialManager = TutorialManager.Instance;
        tutorialManager.spotlight.Show(button.transform,
					() => tutorialManager.ChangeLayer(button.gameObject, false),
					delay: 0f, sizeRate: 1.2f);
	}	

	/// <summary>
	/// Untradable items get an info popup with only Close, and items already on the wishlist get a
	/// cancel popup. Other items get an add popup while fewer than three are wished: with 2 wished
	/// the add popup opens, and with 3 the max dialog opens instead.
	/// </summary>
	private void OnCollectionItemClick (CollectionItemData collectionItem)
	{
		this._requestCollectionItem = collectionItem;
		var closeButtonParam = new Button.ButtonParams (
			Button.CommonButtonSpriteName.Close,
			onClicked: this.DontRequestCollectionItem,
			playSound: SeId.Button
			);
		var requestButtonParam = new Button.ButtonParams (null, playSound: SeId.Button);
		if (collectionItem.isUntradable) {
			CollectionWishlistConfirmWindow.Open (CollectionWishlistConfirmWindow.PopupType.WishlistUntradable, collectionItem.itemId, buttonParams1: closeButtonParam);
			return;
		} else if (CollectionServiceGenerated.New ().GetState ().IsWishlist (collectionItem.itemId)) {
			requestButtonParam.spriteName = "btn_txt_cancel_offer";
			requestButtonParam.onClicked = CancelCollectionItemRequest;
			CollectionWishlistConfirmWindow.Open (CollectionWishlistConfirmWindow.PopupType.WishlistCancelConfirm, collectionItem.itemId, 0, closeButtonParam, requestButtonParam, isDelayButtonEvent:true);
		} else {
			var wishlistCount = CollectionServiceGenerated.New ().GetState ().userCollectionWishlists.Count;
			if (wishlistCount < 3) {
				requestButtonParam.spriteName = "btn_txt_offer";
				requestButtonParam.isPriority = true;
				// RequestCollectionItem receives the amount chosen in the popup.
				CollectionWishlistConfirmWindow.Open (CollectionWishlistConfirmWindow.PopupType.WishlistAddConfirm, collectionItem.itemId, 0, closeButtonParam, requestButtonParam, null, RequestCollectionItem, true);
			} else {
				var title = Localization.instance.Get ("collection_wishlist_max_title");
				var message = Localization.instance.Get ("collection_wishlist_max_message");
				DialogWindow.Open (title, message, closeButtonParam, null, null);
			}
		}
	}

	private void RequestCollectionItem (int requestAmount)
	{
	    // The success message is formatted with the item name and the amount; closing it refreshes
	    // the list.
	    CollectionServiceGenerated.New ().WishlistAdd (
			this._requestCollectionItem.itemId, requestAmount, 
		    () => {
				var title = Localization.instance.Get ("collection_wishlist_success_title");
				var message = Localization.instance.Get ("collection_wishlist_success_message_with_amount");
				message = string.Format(message, this._requestCollectionItem.GetItem().name, requestAmount);
				DialogWindow.Open (title, message, null, null, this.RefreshMyItemList);
		    },
		    (Metadata meta) => {
				SystemMessageManager.Instance.HandleError(meta);
		    }
		);
	}
	
	private void CancelCollectionItemRequest ()
	{
	    CollectionServiceGenerated.New ().WishlistCancel (this._requestCollectionItem.itemId,
		    () => {
				var title = Localization.instance.Get ("collection_wishlist_cancel_success_title");
				var message = Localization.instance.Get ("collection_wishlist_cancel_success_message");
				DialogWindow.Open (title, message, null, null, this.RefreshMyItemList);
		    }
		,
		    (Metadata meta) => {
				SystemMessageManager.Instance.HandleError(meta);
		    }
		);
	}
	
	/// <summary>
	/// Run by every close button of the item popups and the max dialog, which drops the held item.
	/// </summary>
	private void DontRequestCollectionItem ()
	{
		this._requestCollectionItem = null;
	}

	private void ShowMyCollectionSerif ()
	{
		// messageCategory holds localized text, not a key, and nothing is played in the first
		// tutorial.
		var messageCategory = "";
		if (MyUserData.Instance.IsInFirstTutorial ()) {
		} else {
			var canCompleteTask = CollectionLogic.Instance.IsCompleteAnyCollectionTask ();
			if (canCompleteTask) {
				if (MyUserData.Instance.isBeginner) {
					messageCategory = Localization.instance.Get("collection_myitem_can_complete_task_for_beginner");
				} else {
					messageCategory = Localization.instance.Get("collection_myitem_can_complete_task");
				}
			} else {
				bool isRequestGuideShow = false;
				var wishlistCount = CollectionServiceGenerated.New().GetState().userCollectionWishlists.Count;
				if (wishlistCount == 0) {
					// With an empty wishlist, the request guide shows when the roll is 0.5 or
					// more, about half the time. With any item on the wishlist, the no-goods line
					// shows.
					isRequestGuideShow = UnityEngine.Random.Range (0f, 1f) >= 0.5f;
				}
				if (isRequestGuideShow) {
					messageCategory = Localization.instance.Get("collection_myitem_request_guide");
				} else {
					messageCategory = Localization.instance.Get("collection_myitem_no_goods");
				}
			}
			this._characterSerif.character.PlayMessage (messageCategory);
		}
	}

	private void ShowCollectionDetailSerif ()
	{
		if (MyUserData.Instance.IsInFirstTutorial ()) {
			// In the tutorial, a talk plays first; when it closes, the first task row is
			// spotlighted and its layer is changed.
			CharacterStoryMaker maker = new CharacterStoryMaker (120, CharacterType.Npc, CharacterStanding.Left);
			maker.AddSerif (Localization.instance.Get ("tut_serif_collection_exchange_before_1"), CharacterExpression.Joy);
			var story = maker.GetStoryData ();
			TalkBase.TalkCompleteDelegate onComplete = () => {
				var listItem = (CollectionTaskListItem)this._detailView.taskListContainer.items [0];
				var tutorialManager = TutorialManager.Instance;
				tutorialManager.spotlight.Show (target: listItem.transform,
					onComplete: () => tutorialManager.ChangeLayer(listItem.gameObject, false),
					delay: 0f, sizeRate: 1.2f);
			};
			var buttonParam = new Button.ButtonParamsForLabelText (Localization.instance.Get ("tut_button_collection_exchange_before"));
			TalkLargeScene.Open (story, onComplete, null, TalkSceneBase.CloseType.Auto, true, buttonParam);
		} else {
			// Random.Range on ints excludes its upper bound, so the key ends in 1 or 2.
			var category = "collection_detail_serif_" + UnityEngine.Random.Range(1, 3);
			var message = Localization.instance.Get (category);
			this._characterSerif.character.PlayMessage (message);
		}
	}
	
	private void RefreshMyItemList ()
	{
		this._collectionView.RefreshList ();
	}

	private void OnBackScene()
	{
		if (this._isPlayingExchangeAnimation) {
			return;
		}

		// From the list, slides back to the top scene. From the detail, returns to the list and
		// refreshes it after an exchange; otherwise it only resets the filter button image.
		if (_collectionView.gameObject.activeSelf == true) {
			this._collectionHeader.SlideOut (false, null);
			this.SlideToScene<CollectionTopScene> (SlideObject.SlideDirection.Right);
		} else if (this._exchangedCollection) {
			this._exchangedCollection = false;
			this.ShowCollectionUI ();
			this._collectionHeader.SlideIn (true);
			this._collectionView.SetActive (true);
			this.RefreshMyItemList ();
		} else {
			this.ShowCollectionUI ();
			this._collectionHeader.SlideIn (true);
			this._collectionView.SetActive (true);
			this._collectionView.SetFilterButtonImage ();
		}
	}

	/// <summary>
	/// This screen has no footer.
	/// </summary>
	protected override SceneRoot.FooterParam GetFooterParam ()
	{
		return new SceneRoot.FooterParam (CommonScene.FooterType.Empty);
	}

	private void SendEventLog(CollectionTaskIncentiveData incentive, int taskID)
	{
		if (incentive.productType == ProductType.Coin) {
			string[] items = new string[2];
			items[0] = "11";
			items[1] = incentive.productNumber.ToString();
			GalleTec.API.EventLog("GAME_COIN", items );
		} else if (incentive.productType == ProductType.Gold) {
			string[] items = new string[2];
			items[0] = "11";
			items[1] = incentive.productNumber.ToString();
			GalleTec.API.EventLog("STORE_COIN", items );
		} else {
			string[] items = new string[3];
			items[0] = "11";
			items[1] = taskID.ToString();
			items[2] = incentive.productNumber.ToString();
			GalleTec.API.EventLog("PURCHASE_ITEM", items);
		}
	}
}
