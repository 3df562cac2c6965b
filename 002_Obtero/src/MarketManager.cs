/*
 * Runs the in-game store's purchase flows as a static hub that UI code drives through static
 * methods and observes through static events. Galletec purchases go through API.Purchase, then the
 * game server verifies the trade, then a coroutine polls the server until the gold or bundle is
 * confirmed. Google Play purchases and restores are sent to the server first and consumed on the
 * device afterwards. Restored transactions are worked through one at a time from a shared queue,
 * with _isRestoring guarding it. The store service (_svc) must exist before any purchase call, so
 * Initialize or SendPurchaseAgreement has to run first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Beltelio;
using GalleTec;
using Obtero;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Common;

public class MarketManager
{
	#region Config
	/// <summary>
	/// Together with waitTime this limits polling to 30 server queries spaced 3 seconds apart,
	/// about 90 seconds plus network time, before an error is shown.
	/// </summary>
	static int queryMaxTimes = 30;
	static int waitTime = 3; // 每幾秒詢問一次
	#endregion

	#region Publishers
	static GooglePlayIABInterface _googleInterface;

	static MarketService _svc;

	/// <summary>
	/// 有項目會溢位的訊息(讀取時設定，顯示後清除)
	/// </summary>
	static string _overflowMessage;

	/// <summary>
	/// Poll counter shared by the normal and IAP pollers; each time a poll sequence starts, it
	/// resets the counter to 0.
	/// </summary>
	static int queryTimes;

	public delegate void OnGetStoreItemsDelegate(List<MarketItemLargeData> items);
	public delegate void OnErrorGetStoreItemsDeleaget(string errorMessage);
	public delegate void OnPurchasedDelegate(int afterGold, string overflowMessage);
	public delegate void OnCanceledPurchaseDelegate();
	public delegate void OnRestoredDelegate(bool isRestored);
	public delegate void OnErrorPlatformAPIDelegate(string errorMessage);
	public delegate void OnErrorGameAPIDelegate(Metadata meta);
	public delegate void OnPurchasedIapDelegate(string overflowMessage);

	/// <summary>
	/// True only when the restore queue exists and still holds at least one transaction.
	/// </summary>
	public static bool hasRestoredTransactions 
	{
		get { return _restoredTransactions != null && _restoredTransactions.Count > 0; }
	}

	/// <summary>
	/// Queue of restored transactions waiting to be granted by the server and consumed; the head
	/// entry is the one in progress.
	/// </summary>
	static List<PurchasedItemData> _restoredTransactions = null;

	/// <summary>
	/// Set while the head of the restore queue is between the server call and its consume callback,
	/// so that only one restored transaction is processed at a time.
	/// </summary>
	static bool _isRestoring = false;

	/// <summary>イベント：ストアからカタログを取得した時の処理</summary>
	private static event OnGetStoreItemsDelegate _onGetStoreItems;
	private static event OnErrorGetStoreItemsDeleaget _onErrorGetStoreItems;
	private static event OnPurchasedDelegate _onPurchased;
	private static event OnCanceledPurchaseDelegate _onCanceledPurchase;
	private static event OnRestoredDelegate _onRestored;
	private static event OnErrorPlatformAPIDelegate _onErrorPlatformAPI;
	private static event OnErrorGameAPIDelegate _onErrorGameAPI;
	private static event OnPurchasedIapDelegate _onPurchasedIap;

	/// <summary>
	/// Public add/remove wrappers over the private events, so Release can clear subscribers by
	/// nulling the backing fields.
	/// </summary>
	public static event OnGetStoreItemsDelegate onGetStoreItems
	{
		add{ _onGetStoreItems += value; }
		remove{ _onGetStoreItems -= value; }
	}

	public static event OnErrorGetStoreItemsDeleaget onErrorGetStoreItems 
	{
		add{ _onErrorGetStoreItems += value; }
		remove{ _onErrorGetStoreItems -= value; }
	}

	public static event OnPurchasedDelegate onPurchased
	{
		add{ _onPurchased += value; }
		remove{ _onPurchased -= value; }
	}

	public static event OnCanceledPurchaseDelegate onCanceledPurchase
	{
		add{ _onCanceledPurchase += value; }
		remove{ _onCanceledPurchase -= value; }
	}

	public static event OnRestoredDelegate onRestored
	{
		add{ _onRestored += value; }
		remove{ _onRestored -= value; }
	}

	public static event OnErrorPlatformAPIDelegate onErrorPlatformAPI
	{
		add{ _onErrorPlatformAPI += value; }
		remove{ _onErrorPlatformAPI -= value; }
	}

	public static event OnErrorGameAPIDelegate onErrorGameAPI
	{
		add{ _onErrorGameAPI += value; }
		remove{ _onErrorGameAPI -= value; }
	}

	public static event OnPurchasedIapDelegate onPurchasedIap {
		add { _onPurchasedIap += value; }
		remove { _onPurchasedIap -= value; }
	}

	#endregion

	#region Lifecycle

	/// <summary>
	/// Creates the service lazily; calling it again keeps the existing instance.
	/// </summary>
	public static void Initialize()
	{
		if( _svc == null )
		{
			_svc = MarketServiceGenerated.New();
		}
	}

	/// <summary>
	/// Creates the service itself if needed, so the agreement can be sent before Initialize.
	/// </summary>
	public static void SendPurchaseAgreement(bool isAdultPlayer, MarketServiceGenerated.OnSuccessAgreement onSuccess, AbstractService.OnFailure onFailure)
	{
		if( _svc == null )
		{
			_svc = MarketServiceGenerated.New();
		}
		_svc.Agreement(isAdultPlayer, onSuccess, onFailure);
	}

	/// <summary>
	/// Destroys the platform interface and drops the subscribers of the events cleared below;
	/// subscribers to onErrorGetStoreItems are kept.
	/// </summary>
	public static void Release()
	{
		destroy( _googleInterface );
		_googleInterface = null;

		_onPurchased = null;
		_onRestored = null;
		_onCanceledPurchase = null;
		_onGetStoreItems = null;
		_onErrorGameAPI = null;
		_onErrorPlatformAPI = null;
		_onPurchasedIap = null;
	}

	#endregion

	#region Main Methods

	/// <summary>
	/// Builds the catalogue straight from master data and reports it through onGetStoreItems.
	/// </summary>
	public static void GetStoreItem()
	{
		// The items are read from the master data at once, so no loading is hidden here (the store query's OnGetStoreItems hides the one it showed).
		// ここでソートしておく
		List<MarketItemLargeData> datas = Obtero.Common.MasterDataManager.marketItems;
		// Ascending id order, e.g. ids 5, 2, 9 become 2, 5, 9; the list is sorted in place.
		datas.Sort( (a, b) => {
			return a.id - b.id;
		});
		_onGetStoreItems( datas );
	}

	// 購入処理
	public static void RequestPurchase(MarketItemLargeData masterData)
	{
		// Forwards the master item's product identifier to the Galletec path in
		// RequestPurchase(string).
		RequestPurchase( masterData.productIdentifier );
	}

	public static void RequestPurchsae( string productId )
	{
		LoadingManager.Instance.DisplayLoading();
		_googleInterface.RequestPurchase( productId );
	}

	/// <summary>
	/// Starts a Galletec purchase; the result arrives in onGalletecPurchaseCallback, which hides
	/// the loading shown here.
	/// </summary>
	public static void RequestPurchase(string productId)
	{
		LoadingManager.Instance.DisplayLoading();

		Utilities.DebugLog("!!! RequestPurchase productId : " + productId);
		// productId is passed as userData; onGalletecPurchaseCallback treats a null or empty value
		// as a failure.
		API.Purchase(productId, string.Empty, MyUserData.Instance.billingServerID, API.GetUserInfo().uid, "YOUR_GOOGLE_PLAY_LICENSE_KEY", onGalletecPurchaseCallback, productId);
	}

	/// <summary>
	/// First asks the game server to open an order for the bundle, then pays through Galletec with
	/// the returned order id; shopIapId rides along as userData for the checkout step.
	/// </summary>
	public static void RequestPurchaseIap(string productId, string shopIapId)
	{
		LoadingManager.Instance.DisplayLoading();

		Utilities.DebugLog("!!! RequestPurchaseIap productId : " + productId + ", shopIapId : " + shopIapId);
		_svc.PurchaseIapGalletec(
			shopIapId,
			(retCode, cbOrderID) => {
				Utilities.DebugLog("!!! RequestPurchaseIap, code=" + retCode);
				// Only code 1 with a non-empty order id continues to payment; every other code
				// hides the loading, and -1 to -5 get their own dialogs while other codes go to
				// the generic error handler.
				if (retCode == 1) {
					Utilities.DebugLog("!!! RequestPurchaseIap, get orderID=" + cbOrderID);
					if (!string.IsNullOrEmpty(cbOrderID))
						API.Purchase(productId, cbOrderID, "102", API.GetUserInfo().uid, "YOUR_GOOGLE_PLAY_LICENSE_KEY", onGalletecPurchaseIapCallback, shopIapId);
				} else {
					LoadingManager.Instance.HideLoading();
					if (retCode == -1)
						DialogWindow.Open("購買失敗", "禮包已不存在[-1]");
					else if (retCode == -2)
						DialogWindow.Open("購買失敗", "禮包尚未上架[-2]");
					else if (retCode == -3)
						DialogWindow.Open("購買失敗", "禮包已結束販售[-3]");
					else if (retCode == -4)
						DialogWindow.Open("購買失敗", "禮包已下架[-4]");
					else if (retCode == -5)
						DialogWindow.Open("購買失敗", "已無可購買次數[-5]");
					else
						SystemMessageManager.Instance.HandleError( Metadata.CreateError() );
				}

				return;
			},
			OnFailureGameAPI);
	}

	/// <summary>
	/// The parameter is not read; the restore result comes back through the platform interface.
	/// </summary>
	public static void RestoreTransaction( bool execApiIfIphone = true )
	{
		LoadingManager.Instance.DisplayLoading();
		_googleInterface.RestoreTransaction();
	}

	/// <summary>
	/// Reports to restore listeners that nothing was restored, without touching the queue.
	/// </summary>
	public static void FinishTransactions()
	{
		if (_onRestored != null) _onRestored.Invoke( false );
	}

	#endregion

	#region Shared
	/// <summary>
	/// Processes only the head of the queue; OnConsumed removes it and calls this method again for
	/// the next entry, so the server is never asked about two restored transactions at once.
	/// </summary>
	public static void ConsumeRestoredTransactions()
	{
		if(hasRestoredTransactions == true && !_isRestoring)
		{
			_isRestoring = true;
			PurchasedItemData target = _restoredTransactions[0];

			// Cleared before each server call so a message from an earlier item is not reported
			// with this one.
			_overflowMessage = null;

			// restoreしたら即ConsumeまでしてIAP処理をfinishさせておかないと何回も呼ばれてしまう
			_svc.PurchaseGoogleplay(
				target.encodedReceipt,
				target.signature,
				(afterGold, overflowMessage, marketItem) => {
					// Kept so that OnConsumed can report it once the consume finishes.
					_overflowMessage = overflowMessage;

					if(_googleInterface != null)
					{
						LoadingManager.Instance.DisplayLoading();
						_googleInterface.ConsumeRestored(target);
					}

					SendPurchaseLtv(marketItem);
				},
				OnFailureGameAPI
			);
		}
	}

	/// <summary>
	/// Removes every queued entry whose signature matches, so duplicates of one transaction leave
	/// together; returns true if anything was removed.
	/// </summary>
	private static bool RemoveRestoredTransactions(PurchasedItemData data)
	{
		if(_restoredTransactions != null)
		{
			return _restoredTransactions.RemoveAll(o => o.signature == data.signature) > 0;	
		}

		return false;
	}

	private static void OnFailureGameAPI(Metadata meta)
	{
		if (_onErrorGameAPI != null) _onErrorGameAPI.Invoke( meta );
	}
	#endregion
	
	#region Callbacks

	/// <summary>
	/// リストア処理成功
	/// </summary>
	/// <param name="restoredTransactions">Restored transactions.</param>
	private static void OnRestoredTransactions(List<PurchasedItemData> restoredTransactions)
	{
		// Restore results are appended to the existing queue rather than replacing it, and an
		// empty or null result reports false to restore listeners.
		LoadingManager.Instance.HideLoading();

		if(restoredTransactions == null || restoredTransactions.Count == 0)
		{
			if (_onRestored != null) _onRestored.Invoke( false );
		}
		else
		{
			if(_restoredTransactions == null)
			{
				_restoredTransactions = restoredTransactions;
			}
			else
			{
				_restoredTransactions.AddRange(restoredTransactions);
			}

			// アイテム付与の処理
			ConsumeRestoredTransactions();
		}
	}

	/// <summary>
	/// リストア処理失敗
	/// </summary>
	/// <param name="errorMessage">Error message.</param>
	private static void OnErrorRestroedTransactions(string errorMessage)
	{
		LoadingManager.Instance.HideLoading();
		if (_onErrorPlatformAPI != null) _onErrorPlatformAPI.Invoke( errorMessage );
	}
	#endregion

	#region Deprecated
	/// <summary>
	/// ストアからカタログを取得した時の処理
	/// </summary>
	/// <param name="skus">Store items.</param>
	private static void OnGetStoreItems(List<StoreItemDetailData> skus)
	{
		// Keeps only SKUs that have a master item, silently dropping unknown product ids.
		LoadingManager.Instance.HideLoading();

		if(_onGetStoreItems != null)
		{
			List<MarketItemLargeData> storeItems = new List<MarketItemLargeData> ();

			foreach(StoreItemDetailData sku in skus)
			{
				Debug.Log( sku.ToString() );

				// SKUをもとにマスターから情報を取得して保持しておく
				MarketItemLargeData storeItem = MasterDataManager.GetMarketItemFromProduct(sku.productId);

				if(storeItem != null)
				{
					storeItems.Add(storeItem);
				}
			}

			// ここでソートしておく
			storeItems.Sort( (a, b) => {
				// Uses sortOrder only when both items have one, otherwise falls back to id; e.g.
				// sortOrder 2 vs 1 puts the second item first, while a pair with one missing
				// sortOrder is ordered by id.
				if( a.sortOrder.HasValue && b.sortOrder.HasValue )
					return a.GetSortOrder() - b.GetSortOrder();
				else
					return a.id - b.id;
			});

			_onGetStoreItems.Invoke(storeItems);
		}
	}

	/// <summary>
	/// カタログ取得で失敗した時の処理
	/// </summary>
	/// <param name="errorMessage">Error message.</param>
	private static void OnErrorGetStoreItems(string errorMessage)
	{
		LoadingManager.Instance.HideLoading();

		if(_onErrorGetStoreItems != null)
		{
			_onErrorGetStoreItems.Invoke(errorMessage);
		}
	}

	/// <summary>
	/// 購入処理成功時
	/// </summary>
	/// <param name="purchasedItemData"></param>
	private static void OnPurchased(PurchasedItemData purchasedItemData)
	{
		LoadingManager.Instance.HideLoading();

		// Invalid data throws instead of reaching the server; note the check reads receipt but the
		// server receives encodedReceipt.
		if(purchasedItemData == null || string.IsNullOrEmpty(purchasedItemData.receipt) || string.IsNullOrEmpty(purchasedItemData.signature))
		{
			throw new System.InvalidOperationException("購買處理時的資料不正確");
		}

		_svc.PurchaseGoogleplay(
			purchasedItemData.encodedReceipt,
			purchasedItemData.signature,
			(arterGold, overflowMessage, marketItem) => {
				// The device-side consume happens only after the server accepted the receipt; its
				// outcome arrives in OnConsumed.
				if(_googleInterface != null)
				{
					LoadingManager.Instance.DisplayLoading();
					_googleInterface.ConsumePurchased(purchasedItemData);
				}

				SendPurchaseLtv(marketItem);
			},
			OnFailureGameAPI
		);
	}

	/// <summary>
	/// 購入処理のキャンセル時
	/// </summary>
	private static void OnCanceledPurchase()
	{
		LoadingManager.Instance.HideLoading();

		if (_onCanceledPurchase != null)
		{
			_onCanceledPurchase.Invoke();
		}
	}

	/// <summary>
	/// 購入処理失敗時
	/// </summary>
	/// <param name="errorMessage"></param>
	private static void OnErrorPurchase(string errorMessage)
	{
		LoadingManager.Instance.HideLoading();
		if (_onErrorPlatformAPI != null) _onErrorPlatformAPI.Invoke( errorMessage );
	}

	/// <summary>
	/// すでに購入済みの時
	/// </summary>
	private static void OnItemAlreadyOwned()
	{
		LoadingManager.Instance.HideLoading();
		// An already-owned item starts a restore instead of reporting an error.
		RestoreTransaction(true);
	}

	/// <summary>
	/// 消費処理成功時
	/// </summary>
	private static void OnConsumed(PurchasedItemData purchasedItemData)
	{
		LoadingManager.Instance.HideLoading();

		// A consume belongs to the restore flow only while restoring and when its signature was in
		// the queue; any other consume is reported as a normal purchase with the current gold.
		if (_isRestoring && RemoveRestoredTransactions(purchasedItemData))
		{
			_isRestoring = false;

			// Moves on to the next queued transaction, and reports true only once the queue is
			// empty.
			if (hasRestoredTransactions)
			{
				ConsumeRestoredTransactions();
			}
			else
			{
				if (_onRestored != null) _onRestored.Invoke( true );
			}
		}
		else
		{
			if (_onPurchased != null) _onPurchased.Invoke( MyUserData.Instance.gold, _overflowMessage );
		}
	}

	/// <summary>
	/// 消費処理失敗時
	/// </summary>
	/// <param name="errorMessage"></param>
	private static void OnErrorConsumed(string errorMessage)
	{
		LoadingManager.Instance.HideLoading();
		if (_onErrorPlatformAPI != null) _onErrorPlatformAPI.Invoke( errorMessage );
	}
	#endregion

	// 子がなく他のコンポーネントもなければGameObjectごと削除
	// そうでなければComponentだけ削除
	private static void destroy<T>(T target) where T : MonoBehaviour
	{
		// Destroys the whole GameObject only when it has no children and its only components are
		// its Transform and target; otherwise only the component is destroyed.
		if(target == null)
		{
			return;
		}

		if (target.gameObject != null) 
		{
			if (target.transform.childCount == 0) 
			{
				// GameObjectに設定されているコンポーネント数が2つ(Transformとそれ)

				Component[] components = target.GetComponents<Component>();
				// Two components means the Transform plus target, so nothing else on the object
				// would be lost.
				if (components.Length == 2) 
				{
					GameObject.Destroy(target.gameObject);
				} 
				else 
				{
					GameObject.Destroy(target);
				}
			} 
			else 
			{
				GameObject.Destroy(target);
			}
		}
		else 
		{
			GameObject.Destroy(target);
		}
	}

	public static void SendPurchaseLtv(MarketItemLargeData marketItem)
	{
	}

	/// <summary>
	/// userData carries the product id given to API.Purchase; null becomes empty, and an empty id
	/// is handled as a failure.
	/// </summary>
	private static void onGalletecPurchaseCallback(bool isSuccess, object userData)
	{
		LoadingManager.Instance.HideLoading();

		string productID = userData != null ? (string) userData : string.Empty;
		Utilities.DebugLog("galletec productID : " + productID);

		if (isSuccess && productID != string.Empty)
		{
			API.PurchaseInfo info = API.GetPurchaseInfo();
			Utilities.DebugLog("galletec doShop success");
			Utilities.DebugLog("galletec tradeID : " + info.tradeID);

			// 第二次驗證使用
			string tradeID = API.GetPurchaseInfo().tradeID;
			// The server verifies the trade id; a non-empty returned trade id starts polling under
			// the transition loading screen, while an empty one stops the flow here.
			_svc.PurchaseGalletec(tradeID, productID, (cbTradeID) => {
				Utilities.DebugLog("!!! onGalletecPurchaseCallback, tradeID=" + cbTradeID);
				if (!string.IsNullOrEmpty(cbTradeID)) {
					LoadingManager.Instance.DisplayTransitionLoading(LoadingManager.TransitionAnimationType.Dog, 0f); // 做event用
					galletecQueryPurchase(cbTradeID);
				}

				return;
			},
			OnFailureGameAPI);
		}
		else
		{
			API.PurchaseInfo info = API.GetPurchaseInfo();
			Utilities.DebugLog("galletec doShop fail");
			Utilities.DebugLog("galletec error code : " + info.errorCode);
			Utilities.DebugLog("galletec error : " + info.error);			

			// Failures are only logged, except error code -11, which also shows a dialog.
			if (info.errorCode == -11)
			{
				DialogWindow.Open("購買失敗", "使用者未綁定，無法購買");
			}
		}
	}

	private static void galletecQueryPurchase(string tradeID)
	{
		queryTimes = 0;
		ScriptRunner.StartCoroutine( coGalletecQueryPurchase(tradeID) );
	}

	/// <summary>
	/// Each pass waits waitTime seconds and then queries once; a pending reply starts a new
	/// coroutine, so the counter grows by one per query until queryMaxTimes is passed.
	/// </summary>
	private static IEnumerator coGalletecQueryPurchase(string tradeID)
	{
		yield return new WaitForSeconds(waitTime);

		// Post-increment: passes with counter values 0 to 29 query, and the 31st pass reports the
		// error.
		if(queryTimes++ < queryMaxTimes)
		{
			_svc.PurchaseQueryGalletec(tradeID,
				(afterGold, cbTradeID, code, isFirstPay) => {
					Utilities.DebugLog("!!! galletecQueryPurchase, tradeID=" + cbTradeID + ", gold=" + afterGold + ", code=" + code);
					// Success needs both a non-empty trade id and code 1; any other reply keeps
					// polling.
					if (cbTradeID != string.Empty && code == 1) {
						LoadingManager.Instance.HideTransitionLoading(0f);

						// Gold gained is computed before the local gold is overwritten, e.g. 100
						// before and 400 after gives 300; reversing these two lines would log 0.
						SendEventLog(Mathf.Abs(afterGold - MyUserData.Instance.gold), isFirstPay, tradeID);
						MyUserData.Instance.gold = afterGold;
						if (_onPurchased != null) _onPurchased.Invoke(MyUserData.Instance.gold, string.Empty);
					} else
						ScriptRunner.StartCoroutine( coGalletecQueryPurchase(tradeID) );
					return;
				},
				(meta) => {
					LoadingManager.Instance.HideTransitionLoading(0f);
					return;
				});
		}
		else
		{
			LoadingManager.Instance.HideTransitionLoading(0f);
			SystemMessageManager.Instance.HandleError( Metadata.CreateError() );
		}
	}

	/// <summary>
	/// Same shape as onGalletecPurchaseCallback, but userData is the bundle's shop id and the
	/// checkout sends both the order and trade ids.
	/// </summary>
	private static void onGalletecPurchaseIapCallback(bool isSuccess, object userData)
	{
		LoadingManager.Instance.HideLoading();

		string shopIapID = userData != null ? (string)userData : string.Empty;
		Utilities.DebugLog("galletec shopIapID : " + shopIapID);

		if (isSuccess && shopIapID != string.Empty)
		{
			API.PurchaseInfo info = API.GetPurchaseInfo();
			Utilities.DebugLog("galletec doShop success");
			Utilities.DebugLog("galletec orderID : " + info.orderID);
			Utilities.DebugLog("galletec tradeID : " + info.tradeID);

			string orderID = API.GetPurchaseInfo().orderID;
			string tradeID = API.GetPurchaseInfo().tradeID;
			_svc.CheckoutIapGalletec(orderID, tradeID,
				(retCode) => {
					Utilities.DebugLog("!!! onGalletecPurchaseIapCallback, Checkout code=" + retCode);
					// Only checkout code 1 starts polling, which queries by order id rather than
					// trade id.
					if (retCode == 1) {
						LoadingManager.Instance.DisplayTransitionLoading(LoadingManager.TransitionAnimationType.Dog, 0f); // 做event用
						galletecQueryPurchaseIap(orderID);
					}

					return;
				},
				OnFailureGameAPI);
		}
		else
		{
			API.PurchaseInfo info = API.GetPurchaseInfo();
			Utilities.DebugLog("galletec doShop fail");
			Utilities.DebugLog("galletec error code : " + info.errorCode);
			Utilities.DebugLog("galletec error : " + info.error);			

			if (info.errorCode == -11)
			{
				DialogWindow.Open("購買失敗", "使用者未綁定，無法購買");
			}
		}
	}

	private static void galletecQueryPurchaseIap(string orderID)
	{
		queryTimes = 0;
		ScriptRunner.StartCoroutine(coGalletecQueryPurchaseIap(orderID));
	}

	/// <summary>
	/// Same retry limit and timing as coGalletecQueryPurchase, sharing queryTimes; success is code
	/// 1 alone and is reported through onPurchasedIap.
	/// </summary>
	private static IEnumerator coGalletecQueryPurchaseIap(string orderID)
	{
		yield return new WaitForSeconds(waitTime);

		if (queryTimes++ < queryMaxTimes)
		{
			_svc.PurchaseQueryIapGalletec(orderID,
				(code) => {
					Utilities.DebugLog("!!! galletecQueryPurchaseIap, code=" + code);
					if (code == 1) {
						LoadingManager.Instance.HideTransitionLoading(0f);
						if (_onPurchasedIap != null) _onPurchasedIap.Invoke(string.Empty);
					} else
						ScriptRunner.StartCoroutine(coGalletecQueryPurchaseIap(orderID));
					return;
				},
				(meta) => {
					LoadingManager.Instance.HideTransitionLoading(0f);
					return;
				});
		}
		else
		{
			LoadingManager.Instance.HideTransitionLoading(0f);
			SystemMessageManager.Instance.HandleError(Metadata.CreateError());
		}
	}

	/// <summary>
	/// Logs one STORE_COIN event for each master item whose amount equals the gold gained, plus
	/// FIRST_PAY when isFirstPay is 1; e.g. gaining 300 logs once per item of amount 300, and an
	/// amount that matches no item logs nothing.
	/// </summary>
	private static void SendEventLog(int purchaseGold, int isFirstPay, string traceID)
	{
		List<MarketItemLargeData> datas = MasterDataManager.marketItems;
		for(int i = 0; i < datas.Count; i++)
		{
			if(purchaseGold == datas[i].amount)
			{
				string[] pt1 = {"1", purchaseGold.ToString(), "TWD", datas[i].price.ToString()};

				// 寶石只上限一次，首次加值
				if (isFirstPay == 1)
				{
					string[] ptFP = {"TWD", purchaseGold.ToString(), datas[i].price.ToString()};
					API.EventLog("FIRST_PAY", ptFP);
				}

				API.EventLog("STORE_COIN", pt1);
			}
		}
	}

}
