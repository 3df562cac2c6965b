/*
 * Shop scene where the player turns gold or gacha points into coins. InitAsync fetches gold
 * information, and StartScene builds the list of offers from master data. A tapped offer is stored
 * in a field, which the confirm dialog's yes button, the server call and the result dialog all
 * read. A new tap overwrites that field. After a successful swap, the gold and coin counters are
 * refreshed from the user data; a gacha point swap also rebuilds the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class ShopExchangeGoldScene : SceneRoot, IDisplayCoinAndGoldScene
{
    private int adCount;

    [SerializeField]
    private ExternalRewardListContainer _goldList;

    private GoldExchangeLargeData _goldExchangeData;

    private GachaPointExchangeLargeData _gachaPointExchangeData;

    private int _remainTask;

    [SerializeField]
    protected NumberImage currentGoldNumber;

    [SerializeField]
    protected NumberImage currentCoinNumber;

    public override BgmId bgmId
    {
        get
        {
            return BgmId.Shop;
        }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's list held a ShopExchangeGoldListItem prefab.
        _goldList.SetListItemPrefab(Resources.Load<ShopExchangeGoldListItem>("ShopExchangeGoldListItem"));
        base.Awake();
    }

    public void UpdateGoldDisplay()
    {
        if (this.currentGoldNumber != null)
        {
            this.currentGoldNumber.SetNumber((long)MyUserData.Instance.gold);
        }
    }

    public void UpdateCoinDisplay()
    {
        if (this.currentCoinNumber != null)
        {
            this.currentCoinNumber.SetNumber((long)MyUserData.Instance.coin);
        }
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_shop_exchange_gold");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override void InitAsync(Action onComplete)
    {
        MarketServiceGenerated.New().GoldInformation(false, delegate
        {
            this.UpdateCurrentMoneys();
            this._goldList.Clear();
            base.InitAsync(onComplete);
        }, delegate(Metadata metadata)
        {
            // On failure, initialisation still completes so the scene can continue, and the error
            // goes to the message manager.
            base.InitAsync(onComplete);
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    public override void StartScene()
    {
        this.SetList();
        base.StartScene();
    }

    private void SetList()
    {
        base.StartCoroutine(this.CoSetList());
    }

    private IEnumerator CoSetList()
    {
        this._goldList.Clear();
        // Waits one frame between clearing the list and adding new rows.
        yield return 0;
        foreach (GoldExchangeLargeData goldData in MasterDataManager.goldExchanges)
        {
            ListItemParam param = new ListItemParam(goldData, delegate (object data)
            {
                this.ExchangeGold(data);
            }, null);
            this._goldList.CreateListItem<ShopExchangeGoldListItem>(false).SetUp(param);
        }
        if (MasterDataManager.gachaPointExchanges != null)
        {
            foreach (GachaPointExchangeLargeData gachaPointData in MasterDataManager.gachaPointExchanges)
            {
                // Only offers the player can afford are listed: with 50 points, an offer costing
                // 30 appears and one costing 80 is skipped.
                if (MyUserData.Instance.gachaPoint < gachaPointData.gachaPoint)
                {
                    continue;
                }
                ListItemParam param = new ListItemParam(gachaPointData, delegate (object data)
                {
                    this.ExchangeGachaPoint(data);
                }, null);
                this._goldList.CreateListItem<ShopExchangeGoldListItem>(false).SetUp(param);
            }
        }
        // Reward rows are added only while the user's ad count is above zero.
        if (MyUserData.Instance.GetAdCount > 0)
        {
            this._goldList.CreateExternalRewardListItems(false);
        }
        this._goldList.StartSlide(SlideObject.SlideDirection.Left, 10, false);
    }

    private void ExchangeGold(object data)
    {
        GoldExchangeLargeData goldExchangeLargeData = (GoldExchangeLargeData)data;
        // Gold is checked here; if it is short, the shortage dialog opens and refreshes the
        // counters through UpdateCurrentMoneys.
        if (MyUserData.Instance.gold < goldExchangeLargeData.gold)
        {
            PurchaseLogic.Instance.OpenGoldShortageDialog(PurchaseLogic.PurchaseType.ExchangeGold, goldExchangeLargeData.gold, MyUserData.Instance.gold, UpdateCurrentMoneys, SpriteNameUtil.ColorType.Blue);
            return;
        }
        // Kept in a field because DoExchangeGold and the result dialog read it after the user
        // confirms.
        this._goldExchangeData = goldExchangeLargeData;
        Button.ButtonParams buttonParams = new Button.ButtonParams("btn_txt_close_blue", null, SeId.Cancel);
        Button.ButtonParams buttonParams2 = new Button.ButtonParams("btn_txt_yes_yellow", delegate
        {
            this.DoExchangeGold();
        }, SeId.OK, buttonSpriteName: "btn_l_yellow");
        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldConfirm, this._goldExchangeData, buttonParams, buttonParams2, null, true);
    }

    private void ExchangeGachaPoint(object data)
    {
        // There is no balance check here; unaffordable gacha offers are left out when the list is
        // built.
        GachaPointExchangeLargeData gachaPointExchangeData = (GachaPointExchangeLargeData)data;
        this._gachaPointExchangeData = gachaPointExchangeData;
        Button.ButtonParams buttonParams = new Button.ButtonParams("btn_txt_close_blue", null, SeId.Cancel);
        Button.ButtonParams buttonParams2 = new Button.ButtonParams("btn_txt_yes_yellow", delegate
        {
            this.DoExchangeGachaPoint();
        }, SeId.OK, buttonSpriteName: "btn_l_yellow");
        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldConfirm, this._gachaPointExchangeData, buttonParams, buttonParams2, null, true);
    }

    private void DoExchangeGold()
    {
        // The shield stays up while the server call is in progress.
        Singleton<ShieldManager>.Instance.PersistWindowShield();
        ShopServiceGenerated.New().ExchangeGold(this._goldExchangeData.id, OnExchangeGoldSuccess, OnExchangeGoldFailure);
    }

    private void OnExchangeGoldSuccess(string overflowMessage)
    {
        UpdateCurrentMoneys();
        CheckExchangeGoldComplete(overflowMessage);
    }

    private void CheckExchangeGoldComplete(string overflowMessage = null)
    {
        Button.ButtonParams param = new Button.ButtonParams("btn_txt_close_blue", null, SeId.Cancel);
        // The server's overflow message is passed through so the result dialog can show it in
        // place of the standard text.
        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldResult, this._goldExchangeData, param, null, null, false, overflowMessage);
    }

    private void OnExchangeGoldFailure(Metadata meta)
    {
        Singleton<SystemMessageManager>.Instance.HandleError(meta);
    }

    private void DoExchangeGachaPoint()
    {
        Singleton<ShieldManager>.Instance.PersistWindowShield();
        ShopServiceGenerated.New().ExchangeGachaPoint(this._gachaPointExchangeData.id, OnExchangeGachaPointSuccess, OnExchangeGachaPointFailure);
    }

    private void OnExchangeGachaPointSuccess(int afterCoin, int afterGachaPoint)
    {
        UpdateCurrentMoneys();
        // The list is rebuilt because the lower balance can make some gacha offers unaffordable.
        SetList();
        CheckExchangeGachaPointComplete(afterCoin, afterGachaPoint);
    }

    private void CheckExchangeGachaPointComplete(int afterCoin, int afterGachaPoint)
    {
        Button.ButtonParams param = new Button.ButtonParams("btn_txt_close_blue", null, SeId.Cancel);
        ShopExchangeGoldConfirmWindow.Open(ShopExchangeGoldConfirmWindow.ShowType.ExchangeGoldResult, this._gachaPointExchangeData, param);
    }

    private void OnExchangeGachaPointFailure(Metadata meta)
    {
        Singleton<SystemMessageManager>.Instance.HandleError(meta);
    }

    private void UpdateCurrentMoneys()
    {
        UpdateGoldDisplay();
        UpdateCoinDisplay();
    }

    public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    protected override FooterParam GetFooterParam()
    {
        return new FooterParam(CommonScene.FooterType.Empty);
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }
}
