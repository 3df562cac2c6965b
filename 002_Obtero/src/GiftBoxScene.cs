/*
 * Shows the player's gift box: it fetches the gift list through GiftService, passing the exclusion
 * categories and sort order saved in MyUserData, and draws it in a GiftList. From there the player
 * can receive one gift or all of them. InitAsync holds back the base start until the first fetch
 * answers, and StartScene then fills the list from _userGifts. Tapping a gift opens a dialog
 * chosen by product type, and its receive button calls the service. On success, event logs are
 * sent, then a coroutine chain shows the not-received dialog and the result window, fetches the
 * list again and redraws it. _userGifts and _hasGift are written on each successful fetch and read
 * by StartScene, RefreshList, the sort handler and the receive-all handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Obtero;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Models.Data;

public class GiftBoxScene : SceneRoot
{
	/********************************************************************
	 * 型定義
	 *******************************************************************/

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file wired these: the list's item prefab and the receive-all button's tap.
		_giftList.SetListItemPrefab(Resources.Load<GiftListItem>("GiftListItem"));
		_receiveAllButton.onClicked = OnTapReceiveAll;
		base.Awake();
		// The two arrays pair by index: the filter label's object is tied to OnTapFilter and the
		// sort label's object to OnTapSortOrder, so their order must match.
		WireTaps(new GameObject[] { _filterButtonLabel.gameObject, _sortOrderButtonLabel.gameObject }, new string[] { "OnTapFilter", "OnTapSortOrder" }); // as the scene file wired
	}

	// プレゼントリストを取得した結果を受け取るコールバック
	private delegate void OnCompleteGetList(bool success);
	
	/********************************************************************
	 * インスペクタから設定
	 *******************************************************************/
	
	//共通atlas
	[SerializeField]
	private UIAtlas _mainAtlas;

	// プレゼントリスト（スクロールビューに配置された箱）
	[SerializeField]
	private GiftList _giftList;

	// 一括受け取りボタン
	[SerializeField]
	private Button _receiveAllButton;
	
	// フィルターボタンの文字（状態に合わせて書き換える）
	[SerializeField] private UISprite _filterButtonLabel;
	
	// ソートボタンの文字（状態に合わせて書き換える）
	[SerializeField] private UISprite _sortOrderButtonLabel;

	/********************************************************************
	 * private
	 *******************************************************************/
	
	// プレゼントサーバー通信用(@note JP-4867 OW-320)
	private GiftService _svc;
	// 取得結果を格納しておく
	private System.Collections.Generic.List<UserGiftDetailData> _userGifts;
	// プレゼントあり
	private bool _hasGift = false;

	// 初期化処理
	public override void Init ()
	{
			// Format removes this handler with -=, so each Init/Format cycle keeps a single
			// subscription; without that removal, a second Init would make one tap open two
			// dialogs.
			_giftList.onSelectGift += OnSelectGift;
			
			base.Init();
    }

    /// <summary>
    /// Both button labels are set from the saved settings before the fetch, and a new service
    /// object is made on every InitAsync.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
	{
		// フィルターボタンとソートボタンの、表示をUserDataに合わせる
		this.UpdateFilterButton();
		this.UpdateSortOrderButton();

		// プレゼント一覧情報を取る
		_svc = GiftServiceGenerated.New();
		// base.InitAsync runs whether or not the fetch succeeded; on failure _userGifts may still
		// be null when StartScene runs.
		this.GetList(delegate(bool success) {
				// Because the base call sits inside the callback, onComplete only reaches the base
				// once the server has answered.
				base.InitAsync(onComplete);
		});
	}
	
	// フィルターボタンを表示する
	private void UpdateFilterButton()
	{
		// The label reads "btn_txt_filtered" when at least one category is excluded and
		// "btn_txt_filter" when none is; MakePixelPerfect resizes the sprite to the new image,
		// since the two images may differ in size.
		_filterButtonLabel.spriteName = 0 < MyUserData.Instance.giftExclusionCategories.Count ? "btn_txt_filtered" : "btn_txt_filter";
		_filterButtonLabel.MakePixelPerfect();
	}
	
	// ソートボタンを表示する
	private void UpdateSortOrderButton()
	{
		// Ascending shows "txt_ascending" and any other value shows "txt_decending".
		_sortOrderButtonLabel.spriteName = MyUserData.Instance.giftSortOrder == SortOrder.Ascending ? "txt_ascending" : "txt_decending";
		_sortOrderButtonLabel.MakePixelPerfect();
	}

	/// <summary>
	/// シーンが開始するタイミングで実行される
	/// </summary>
	public override void StartScene()
	{     
        //(@note JP-4913 プレゼントボックスリスト初期化)
		base.StartScene ();		
		// A failed fetch (null) and an empty list both leave the receive-all button disabled.
		_receiveAllButton.IsEnabled = _userGifts != null && 0 < _userGifts.Count;
		if (_userGifts != null)
		{
			// When the fetch failed, the list is left as it is.
			_giftList.RefreshList(_userGifts);
		}
	}

    //(@note JP-4913 プレゼントボックスリスト初期化)
	public override void Format()
	{
		_giftList.Clear();
		_giftList.onSelectGift -= OnSelectGift;
		
		base.Format();
	}		
	
	//(@note JP-4867 OW-320)
	//プレゼントボックスを取る
	private void GetList(OnCompleteGetList onComplete)
	{
		//サーバーと通信  プレゼントリストを取る
		var userData = MyUserData.Instance;
		// The filter and sort settings only take effect through this call, so any change to them
		// needs a new fetch.
		_svc.List(
			userData.giftExclusionCategories,
			userData.giftSortOrder,
			// 通信成功した時に走る
			delegate(List<UserGiftDetailData> userGifts, bool hasGift) {
				// Both fields are stored before onComplete runs, because the callbacks go on to
				// read them through RefreshList or StartScene.
				_userGifts = userGifts;//保存しておく
				_hasGift = hasGift;
				onComplete(true);
			},
			// 通信失敗した時に走る
			delegate(Metadata metadata) {
				// On failure _userGifts and _hasGift keep the values from the previous successful
				// fetch.
				onComplete(false);
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
			});
	}

	// 受け取るプレゼントがなかった時
	private void ShowAllReceivedDialog()
	{
		// Opened by RefreshList when the server reports no gifts; its OK button leaves the gift
		// box for MyPageScene.
		DialogWindow.Open(
			Localization.instance.Get("gift_all_received_title"),
			Localization.instance.Get("gift_all_received_message"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, delegate {
				Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null, true);
			}));
	}

	// プレゼント一覧を取得し直してUIを更新する
	private void GetAndRefreshList()
	{
		// プレゼント一覧・受け取るボタンの有効化を取得し直して画面をリセット
        Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
        // HideLoading runs on both success and failure, so the loading overlay is never left up
        // after the answer arrives.
        this.GetList(delegate(bool success) {
            if (success)
            {
                // On failure nothing is redrawn, and the list keeps its earlier rows.
                RefreshList();
            }
            Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
        });
    }

	// プレゼント一覧と受け取るボタンの表示を更新する。通信はしない。
	private void RefreshList()
	{
        //(@note JP-4913 プレゼントボックスリスト初期化)
		if (_hasGift)
		{
			// The branch follows the server's hasGift flag rather than the count: if the flag is
			// set but no gifts come back, the list is drawn empty with the button disabled and no
			// dialog.
			_receiveAllButton.IsEnabled = 0 < _userGifts.Count;
			_giftList.RefreshList(_userGifts);
		}
		else
		{
			// With no gifts, the list is emptied and the dialog sends the player back to
			// MyPageScene.
			_receiveAllButton.IsEnabled = false;
			_giftList.Clear();
			ShowAllReceivedDialog();
		}
	}

	/// <summary>
	/// プレゼントボタンが選択された時
	/// </summary>
	/// <param name="gift">
	/// プレゼント情報
	/// </param>
	private void OnSelectGift(UserGiftLargeData gift) 
	{
		// プレゼントの詳細ダイアログ
		switch (gift.productType)
		{
		// Item and GameItem gifts open a detail window; any other product type gets a confirm
		// dialog naming the product.
		case ProductType.Item:
			this.ShowItemDetail(gift);
			break;
		case ProductType.GameItem:
			this.ShowGameItemDetail(gift);
			break;
		// Close only plays the cancel sound, and the receive button goes through ReceiveGift, the
		// same path the two detail windows use.
		default:
			// アイテムではない場合は確認ダイアログ (@note OW-26)
			DialogWindow.Open(
				Localization.instance.Get("gift_confirm_receiving_title"),
                string.Format(Localization.instance.Get("gift_confirm_receiving_body"), Obtero.ProductExt.GetProductName(gift)),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel),
				new Button.ButtonParams("btn_txt_receive", () => { this.ReceiveGift(gift); }, SeId.OK, labelAtlas:_mainAtlas));
			break;
		}
	}

	// アイテム (@note OW-639 アイテム詳細を表示する)
	private void ShowItemDetail(UserGiftLargeData gift)
	{
        var item = gift.GetItem();

        // The item window's title is replaced, and its action button is set to receive this gift
        // with _mainAtlas as the label atlas.
        var windowParams = new ItemDialogWindow.WindowParams(gift);
		windowParams.windowTitle = Localization.instance.Get("gift_confirm_receiving_title");
		windowParams.actionButtonParams = new Button.ButtonParams("btn_txt_receive", () => { this.ReceiveGift(gift); }, SeId.OK, labelAtlas:_mainAtlas);
		windowParams.closeButtonParams.playSound = (int)SeId.Cancel;
		Beltelio.Singleton<SceneManager>.Instance.AddScene<ItemDialogWindow>(null, windowParams);
	}

	// ゲームアイテム (@note OW-641 ゲームアイテム詳細を表示する)
	private void ShowGameItemDetail(UserGiftLargeData gift)
	{
		// The equipment window is built from the main player's fielding position type and the
		// gift's product number, normal and active skill ids and type image number.
		var windowParams = new EquipItemDialogWindow.WindowParams(
		    Obtero.Models.Data.MyUserData.Instance.mainPlayer.fieldingPositionType,
			null,
			gift.productNumber,
			gift.productParameters.normalSkillId,
			gift.productParameters.activeSkillId,
			gift.productParameters.typeImageNumber
		);
		windowParams.actionButtonParams = new Button.ButtonParams("btn_txt_receive", () => { this.ReceiveGift(gift); }, SeId.OK, labelAtlas:_mainAtlas);
		windowParams.closeButtonParams.playSound = (int)SeId.Cancel;
		Beltelio.Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, windowParams);
	}

	// プレゼント受け取りボタンを押した時の挙動(@note OW-28 JP-4870)
	private void ReceiveGift(UserGiftLargeData targetGift)
	{	
		// A single receive uses the same success and failure handlers as receive-all, so both
		// paths end in CoShowResult.
		_svc.Receive(
			targetGift.id,
			OnSuccessReceiveGift,
			OnFailuerReceiveGift
		);
	}
	
	// 一括受け取りボタンを押した時
	private void OnTapReceiveAll() 
	{
		//受け取るものがなかったら
		if (_userGifts == null || _userGifts.Count <= 0)
		{
			// With a null or empty list, this warning has no action and the method returns before
			// any request.
			DialogWindow.Open(
				Localization.instance.Get("gift_warn_nogifts_title"),
				Localization.instance.Get("gift_warn_nogifts_body"),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button)
			);
			return;
		}
        //確認ダイアログを表示して、一括受け取りの通信リクエスト(ReceiveMulti)を送る(@note OW-26)
		DialogWindow.Open(
			Localization.instance.Get("gift_confirm_receiving_title"),
			Localization.instance.Get("gift_confirm_receiving_all_body"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => {
				// The ids are collected when Yes is tapped, not when the dialog opens, so they
				// cover every gift in _userGifts at that moment.
				List<long> giftIds = new List<long>();
				foreach( UserGiftLargeData gift in _userGifts )
				{
					giftIds.Add( gift.id );
				}
				_svc.ReceiveMulti(
					giftIds,
					OnSuccessReceiveGift,
					OnFailuerReceiveGift
				);
			}, SeId.OK));
	}

	// 受け取り成功時
	//プレゼント受け取り成功した時に呼び出し
	private void OnSuccessReceiveGift(List<UserGiftHistoryLargeData> receiveGifts, List<UserGiftLargeData> didNotReceive)
	{
		// Event logs are sent for every received gift before any result dialog opens.
		SendEventLog(receiveGifts);

		// ダイアログの順番を制御し、前の処理が終わったら次のダイアログを開くようにする (@note OW-29)
		StartCoroutine(CoShowResult(receiveGifts, didNotReceive));
	}

    /// <summary>
    /// 受け取り結果や受け取れなかったプレゼントのダイアログを表示する
    /// 順番にダイアログを開く処理なので、それぞれのダイアログの処理が完全に終わるまで次の処理を開始しないようにする
    /// </summary>
	private IEnumerator CoShowResult(List<UserGiftHistoryLargeData> receiveGifts, List<UserGiftLargeData> didNotReceive)
	{
		// Builds one formatted entry per gift that was not received; with two gifts the body gets
		// "X\nY", each entry passed through the localized format.
		if (didNotReceive != null && 0 < didNotReceive.Count)
		{
			// 受け取れなかったアイテム
			StringBuilder builder = new StringBuilder();
            string format = Localization.instance.Get("gift_warn_didnotreceive_name_format");
			foreach(UserGiftLargeData gift in didNotReceive)
			{
				// A newline goes only between entries, so there is none at the start or the end.
				if (0 < builder.Length) { builder.Append("\n"); }
                builder.Append(string.Format(format, Obtero.ProductExt.GetProductName(gift)));
			}
			// 受け取れなかったプレゼントがある時は先にダイアログを表示する
			while (DialogWindowBase.existsActive) { yield return 0; }
			yield return 0;	// 直前に他のダイアログ表示を行っていると表示が壊れるため、1フレーム空ける

			// Its close callback starts CoShowReceived only when at least one gift was received;
			// if none was, the chain ends here and the list is not redrawn.
			DialogWindow.Open(
				Localization.instance.Get("gift_warn_didnotreceive_title"),
				string.Format(Localization.instance.Get("gift_warn_didnotreceive_body"), builder.ToString()),
				new Button.ButtonParams(Button.CommonButtonSpriteName.Close, delegate {
					if (0 < receiveGifts.Count) {
						// 受け取れたプレゼントの結果ダイアログ (@note OW-29)
						StartCoroutine(CoShowReceived(receiveGifts));
					}
				}, SeId.Button)
			);
		}
		else
		{
			// 受け取れなかったプレゼントがない時はそのまま受け取った時のダイアログを出す
			StartCoroutine(CoShowReceived(receiveGifts));
		}
	}
	
	// 受け取った時の演出ダイアログ
	private IEnumerator CoShowReceived(List<UserGiftHistoryLargeData> receiveGifts)
	{
		// 今開いているダイアログが閉じるのを待つ
		while (DialogWindowBase.existsActive) { yield return 0; }
		yield return 0;	// 直前に他のダイアログ表示を行っていると表示が壊れるため、1フレーム空ける
		
		// 演出シーンを表示して、閉じるのを待つ
		bool waitingGetGiftList = true;
		// These three flags are shared between the callbacks below and the wait loops of this
		// coroutine.
		bool successGetList = false;
		bool waitingCloseResultWindow = true;
		// The first delegate starts a new GetList behind the loading overlay, and the Param's
		// delegate clears waitingCloseResultWindow, which lets the final wait end.
		Beltelio.Singleton<SceneManager>.Instance.AddScene<GiftResultWindow>(
			delegate() {
				Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();
				GetList(delegate(bool success) {
					waitingGetGiftList = false;
					successGetList = success;
					Beltelio.Singleton<LoadingManager>.Instance.HideLoading();					
				});
			},
			new GiftResultWindow.Param(receiveGifts, delegate() {
				waitingCloseResultWindow = false;
			})
		);
        //演出シーンが開いている間にサーバからプレゼントリストを取得
		while (waitingGetGiftList) { yield return 0; }
		// If the fetch failed, the coroutine stops without waiting for the window or redrawing, so
		// the list keeps showing its earlier rows.
		if (!successGetList) {
			yield break;
		}
		// 演出シーンが見終わるのを待つ
		while (waitingCloseResultWindow) { yield return 0; }
		
		// リストを更新する
		RefreshList();
	}

	// プレゼント受け取りのサーバー通信が失敗した時
	private void OnFailuerReceiveGift(Metadata metadata)
	{
		// The failure is only passed to the shared error handler; the list is not fetched again.
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
	}
	
	// フィルターボタンを押した時
	private void OnTapFilter()
	{
		// The window runs this callback only when the filter was actually changed, so the label is
		// updated and the list fetched again only in that case.
		GiftCategorySelectWindow.Open(delegate () {
			UpdateFilterButton();
			GetAndRefreshList();
		});
	}	
	
	// ソートボタンを押した時
	private void OnTapSortOrder()
	{
		// Any value other than Ascending becomes Ascending, and the new order is saved in
		// MyUserData.
		MyUserData.Instance.giftSortOrder = MyUserData.Instance.giftSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
		this.UpdateSortOrderButton();
		
		// プレゼントリストがすでに読み込まれていて、1個以上ある場合はリスト再生成を行う
		if (_userGifts != null && 0 < _userGifts.Count)
		{
			// With a null or empty list only the label changes, and the new order is used by the
			// next GetList.
			this.GetAndRefreshList();
        }

	}	

	/// <summary>
	/// 共通Naviで必要なパラメーターを返す
	/// </summary>
	/// <returns>
	/// 共通Naviで必要なパラメーター
	/// </returns>
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	/// <summary>
	/// Naviで選択時に引っ張るタブの情報を返す
	/// </summary>
	/// <returns>
	/// NaviTab情報
	/// </returns>
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}
	
	/// <summary>
	/// 戻るボタンを押した時の遷移
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}

	/// <summary>
	/// フッターに渡す情報を算出
	/// </summary>
	/// <returns></returns>
	protected override SceneRoot.FooterParam GetFooterParam() 
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, true);
	}
	
	/// <summary>
	/// ヘッダーの種類を取得する
	/// </summary>
	/// <returns>ヘッダーの種類</returns>
	public override CommonScene.HeaderType GetHeaderType() 
	{
		return CommonScene.HeaderType.Title;
	}
	
	/// <summary>
	/// ラベルでのヘッダー表示の場合の、ヘッダー文字列
	/// </summary>
	/// <returns>ヘッダー文字列</returns>
	public override string GetHeader() 
	{
		return Localization.instance.Get("header_gift_box");
	}

    /// <summary>
    /// ログを送信
    /// </summary>
    /// <param name="giftDatas">プレゼント情報</param>
    private void SendEventLog(List<UserGiftHistoryLargeData> giftDatas)
    {
        GalleTec.Utilities.DebugLog(giftDatas.Count);
        // One event per received gift, chosen by product type: Coin sends "GAME_COIN" with two
        // values, Gold sends "STORE_COIN" with four, and any other type sends "PURCHASE_ITEM" with
        // three, the product number standing in the second or third slot.
        for (int i=0; i < giftDatas.Count; i++ ) {
            if (giftDatas[i].productType == ProductType.Coin) {
                GalleTec.Utilities.DebugLog(ProductType.Coin);
                string[] keyValue = { "3", giftDatas[i].productNumber.ToString() };
                GalleTec.API.EventLog("GAME_COIN", keyValue);
            } else if (giftDatas[i].productType == ProductType.Gold) {
                GalleTec.Utilities.DebugLog(ProductType.Gold);
                string[] keyValue = { "3", giftDatas[i].productNumber.ToString(),string.Empty,"0"};
                GalleTec.API.EventLog("STORE_COIN", keyValue);
            } else {
                string[] keyValue = { "3", "0", giftDatas[i].productNumber.ToString()};
                GalleTec.Utilities.DebugLog("Item");
                GalleTec.API.EventLog("PURCHASE_ITEM", keyValue);
            }
       }
    }
}
