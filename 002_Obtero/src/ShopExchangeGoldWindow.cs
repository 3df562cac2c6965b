/*
 * Shows a list of gold exchanges, lets the user pick one, confirms it, sends the exchange to the
 * server and shows the result once the window closes. InitAsync asks for gold information and
 * refreshes the gold and coin readouts before the base init completes. StartPopUp then builds the
 * list in a coroutine, and each list item calls Exchange when tapped. Exchange either sends the
 * user to the shortage dialog, or stores the chosen entry in _exchangeData and opens a confirm
 * window whose yes button calls ExchangeGold. The server reply reaches OnExchangeSuccess or
 * OnExchangeFailure; on success, _onPurchaseComplete fires once and a result-window action is
 * stored in _onClose for OnClose to run.
 */
using UnityEngine;
using System;

using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Common;

using Obtero.Service;


public class ShopExchangeGoldWindow : WindowSceneRoot
{
    //---------------------------------------------------
    /// <summary>
    /// シーン生成時にもらうデータ構造
    /// </summary>
    public class Param
    {
        /// <summary>
        /// Invoked at most once, after a successful exchange; it is also handed on to the new
        /// window opened from the shortage dialog.
        /// </summary>
        public Action onPurchaseComplete = null;
    }
    //---------------------------------------------------

    [SerializeField] protected NumberImage currentGoldNumber;

    [SerializeField] protected NumberImage currentCoinNumber;

    //報酬リストのコンテナ 
    [SerializeField]
    ExternalRewardListContainer _goldList = null;

    ///<summary>ゴールド交換で使うデータ</summary>
    GoldExchangeLargeData _exchangeData = null;

    /// <summary>ウィンドウが閉じた時に実行するアクション</summary>
    Action _onClose = null;

    /// <summary>
    /// Copied from Param in InitWithParam and cleared by Init, by OnDestroy and after it fires, so
    /// the caller is told at most once per window.
    /// </summary>
    Action _onPurchaseComplete = null;

    ////////////////////////////////////////////////
    // 表示更新

    /// <summary>
    /// 現在の所持金の表示を更新する
    /// </summary>
    public void UpdateGoldDisplay()
    {
        if (currentGoldNumber != null)
        {
            //ユーザのゴールドを使うものに差し替え
            currentGoldNumber.SetNumber(MyUserData.Instance.gold);
        }
    }

    public void UpdateCoinDisplay()
    {
        if (currentCoinNumber != null)
        {
            //ユーザのコインを使うものに差し替え
            currentCoinNumber.SetNumber(MyUserData.Instance.coin);

        }
    }

    public override void Awake()
    {
        // The list item prefab is loaded here, before CoSetList creates any items.
        base.Awake();
        // as the prefab wired: the close button
        WireTaps("OnTapClose");
        // as the prefab filled: the list's item prefab
        _goldList.SetListItemPrefab(Resources.Load<ShopExchangeGoldListItem>("ShopExchangeGoldListItem"));
    }

    /// <summary>
    /// 初期化（初期化しかしない）
    /// </summary>
    public override void Init()
    {
        base.Init();
        // If Init ran after InitWithParam it would erase the callback InitWithParam just stored.
        _onPurchaseComplete = null;
        _onClose = null;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A null or non-Param sceneParam leaves _onPurchaseComplete unchanged, so no completion
        // callback is set.
        Param param = sceneParam as Param;
        if (param != null)
        {
            _onPurchaseComplete = param.onPurchaseComplete;
        }
    }

    public override void OnDestroy()
    {
        _onPurchaseComplete = null;

        base.OnDestroy();
    }

    public override void InitAsync (System.Action onComplete)
	{
        // Both the success and the failure path call base.InitAsync, so onComplete is reached
        // however the request ends; on failure the error is handled after that call.
        MarketServiceGenerated.New().GoldInformation(false, (int havingAmount, int free, int paid) =>
        {
            UpdateCurrentMoneys();

            //一度更新する（遅延のため）
            _goldList.Clear();

            base.InitAsync(onComplete);
        },
        (metadata) =>
        {
            base.InitAsync(onComplete);

            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    //シーン開場処理=============================================
    protected override void StartPopUp ()
	{
		base.StartPopUp ();
        // The list is filled only here, when the pop-up opens; InitAsync only clears it.
        SetList();
    }


    private void SetList()
    {
        StartCoroutine(CoSetList());
    }

    //シーン開場演出終了
    private System.Collections.IEnumerator CoSetList()
    {
        //ミルフィーユ表示の修正のためにクリアを呼ぶ
        _goldList.Clear();
        // yield return 0 waits one frame between clearing the list and refilling it.
        yield return 0;

        foreach (var item in MasterDataManager.goldExchanges)
        {
            // Each master gold exchange entry becomes one item, and tapping it passes that entry
            // to Exchange.
            ListItemParam param = new ListItemParam(item, Exchange);


            _goldList.CreateListItem<ShopExchangeGoldListItem>(false).SetUp(param);
        }

        //報酬の生成
        _goldList.CreateExternalRewardListItems(false);

        _goldList.StartSlide(SlideObject.SlideDirection.Left);
    }
    //================================================================
    //ボタン押下==============================================
    /// <summary>
    /// ゴールドお渡しボタン押下
    /// </summary>
    private void Exchange(object data)
    {
        // The cast relies on each list item being built from a GoldExchangeLargeData, as CoSetList
        // does.
        GoldExchangeLargeData exchange = (GoldExchangeLargeData)data;

        //選択した交換内容でお渡しする量が多い場合
        if (MyUserData.Instance.gold < exchange.gold)
        {
            //足りない場合は課金へ誘導
            PurchaseLogic.Instance.OpenGoldShortageDialog(PurchaseLogic.PurchaseType.ExchangeGold, exchange.gold, MyUserData.Instance.gold, () =>
            {
                //ゴールド交換の画面に遷移
                Param param = new Param();
                // The new window gets the same completion callback, so a purchase made through the
                // shortage dialog still reaches the caller.
                param.onPurchaseComplete = _onPurchaseComplete;
                SceneManager.Instance.AddScene<ShopExchangeGoldWindow>(null, param);
            });
            // This window closes at once and the dialog's callback opens a fresh one. Example:
            // holding 300 gold against an entry costing 500 takes this path; holding exactly 500
            // does not.
            Close();
            return;
        }

        // Stored because ExchangeGold and CheckExchangeComplete run later from button callbacks
        // and need the chosen entry.
        _exchangeData = exchange;


        Button.ButtonParams noParams = new Button.ButtonParams("btn_txt_close_blue", CancelConfirm, SeId.Cancel, false, null, "btn_l_blue");
        Button.ButtonParams yesParams = new Button.ButtonParams("btn_txt_yes_yellow", ExchangeGold, SeId.OK, false, null, "btn_l_yellow");

        // This window pops down behind the confirm window; CancelConfirm pops it back up, while
        // yes leads on to ExchangeGold.
        popObject.PopDown();

        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldConfirm, _exchangeData, noParams, yesParams);

    }

    /// <summary>
    /// 交換キャンセルボタンハンドル
    /// </summary>
    private void CancelConfirm()
    {
        popObject.PopUp();
    }

    /// <summary>
    /// ゴールド交換確定ボタンハンドル
    /// </summary>
    private void ExchangeGold()
    {
        // A persistent window shield is raised before the request is sent.
        ShieldManager.Instance.PersistWindowShield();

        ShopServiceGenerated.New().ExchangeGold(_exchangeData.id, OnExchangeSuccess, OnExchangeFailure);
    }

    /// <summary>
    /// ゴールド交換レスポンス
    /// </summary>
    /// <param name="overflowMessage"></param>
    private void OnExchangeSuccess(string overflowMessage)
    {

        UpdateCurrentMoneys();

        //成功したらイベントを投げる
        if (_onPurchaseComplete != null)
        {
            _onPurchaseComplete();
            // Cleared after firing so that a second success on the same window cannot call it
            // again.
            _onPurchaseComplete = null;
        }

        //閉じる時にResultを出す
        _onClose = () =>
        {
            // The result window is deferred into _onClose so that it opens from OnClose, and it
            // shows any overflow message the server returned.
            CheckExchangeComplete(overflowMessage);
        };

        //成功したら閉じる
        Close();

    }

    /// <summary>
    /// 交換結果チェック（アイテムが多すぎたら警告してからボックスに入るエフェクトを表示し、結果を表示する）
    /// </summary>
    private void CheckExchangeComplete(string overflowMessage = null)
    {

        // The close button has no callback, because the result window only has to be dismissed.
        Button.ButtonParams resultButtonParams = new Button.ButtonParams("btn_txt_close_blue", null, SeId.Cancel, false, null, "btn_l_blue");

        //交換完了のウィンドウを表示
        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldResult,
                                           _exchangeData,
                                           resultButtonParams,
                                           null, null, false, 
                                           overflowMessage);
    }

    /// <summary>
    /// レスポンスエラー
    /// </summary>
    /// <param name="errorMetadata"></param>
    private void OnExchangeFailure(Metadata errorMetadata)
    {

        // The error is handled first; the window then closes without showing a result.
        SystemMessageManager.Instance.HandleError(errorMetadata);

        //失敗したらウィンドウを閉じる
        Close();

    }

    /// <summary>
    /// ゴールドとコインの表示を更新
    /// </summary>
    private void UpdateCurrentMoneys()
    {
        //持ってるお金の表示更新
        UpdateGoldDisplay();
        UpdateCoinDisplay();

    }

	/// <summary>
	/// とじるボタン
	/// </summary>
	void OnTapClose()
	{
        Close();
	}
    //================================================================
    //クローズ
    // シーン終了時呼ばれる
    protected override void OnClose ()
    {
        base.OnClose();

        //ウィンドウが閉じた時に実行するアクションがセットされていたら実行
        if (_onClose != null)
        {
            _onClose();
            // Cleared after running so that a second OnClose does nothing.
            _onClose = null;
        }
    }
    /// <summary>
    /// バックキーで戻る
    /// </summary>
    /// <returns><c>true</c>, if close was tryed, <c>false</c> otherwise.</returns>
    public override bool TryClose()
    {
        // The back key is always treated as handled: it closes the window and returns true.
        OnTapClose();

        return true;
    }
}
