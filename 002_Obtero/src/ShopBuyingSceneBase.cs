/*
 * Base for shop purchase scenes. It loads CommonScene alongside itself and refreshes the held gold
 * and coin from the server before finishing initialization. It forwards item information and
 * purchase decisions to the shared ShopPurchaseProcess. Init subscribes to that process's
 * completion and currency events and Format removes the same handlers, so the two calls must stay
 * paired.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using ItemType = Obtero.Models.Data.ItemBase.ItemType;
using Obtero.Service;

/// <summary>
/// 購入に関する基底クラス
/// </summary>
public abstract class ShopBuyingSceneBase : SceneRoot, IDisplayCoinAndGoldScene
{
	/// <summary>所持ゴールド</summary>
	[SerializeField] protected NumberImage currentGoldNumber;
	/// <summary>所持コイン</summary>
	[SerializeField] protected NumberImage currentCoinNumber;

	/// <summary>
	/// 装備に遷移できるショップ画面
	/// </summary>
	protected virtual bool canEquipAvatarScene
	{
		get { return false; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// relativeScenes is set first so the base Awake already sees the scene list.
		base.Awake();
	}

	public override void InitAsync( Action onComplete)
	{
		//常に最新の状態での表示を行うために所持金をサーバーに投げて取得
		MarketServiceGenerated.New().GoldInformation(false, (havingAmount, free, paid) =>
		{
			// Both displays read MyUserData rather than the callback's amounts. Each of the two
			// callbacks calls base.InitAsync, so loading continues whether or not the request
			// succeeds.
			UpdateGoldDisplay();
			UpdateCoinDisplay();
			base.InitAsync(onComplete);
		}, metadata => {
			// 所持金が取れなくても処理は続ける
			base.InitAsync(onComplete);
			// On failure the scene finishes initializing first, and the error is shown after that.
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	public void UpdateGoldDisplay()
	{
		// A NumberImage left unassigned in the prefab just skips that display.
		if (currentGoldNumber != null)
		{
			currentGoldNumber.SetNumber(MyUserData.Instance.gold);
		}
	}

	public void UpdateCoinDisplay()
	{
		if (currentCoinNumber != null)
		{
			currentCoinNumber.SetNumber(MyUserData.Instance.coin);
		}
	}

	protected void UpdateCurrencyDisplay()
	{
		UpdateGoldDisplay();
		UpdateCoinDisplay();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false);
	}

	public override void Init()
	{
		base.Init();
		ShopPurchaseProcess.Instanse.AddCompleteEvent(OnCompleteBuy);
		ShopPurchaseProcess.Instanse.AddPurchaseCurrencyEvent(UpdateCurrencyDisplay);
	}

	public override void Format()
	{
		base.Format();
		ShopPurchaseProcess.Instanse.RemoveCompleteEvent(OnCompleteBuy);
		ShopPurchaseProcess.Instanse.RemovePurchaseCurrencyEvent(UpdateCurrencyDisplay);
	}

	/// <summary>
	/// 購入完了時のコールバック
	/// 自分で購入する場合はこれをオーバーライドして、UpdateGoldDisplay/UpdateCoinDisplayによる通貨表示の更新や
	/// 購入可能かのチェックを行うこと
	/// </summary>
	protected virtual void OnCompleteBuy()
	{
		UpdateGoldDisplay();
		UpdateCoinDisplay();
	}

	protected void ShowShopItemInformation(ShopItemDataEntity shopItem)
	{
		// canEquipAvatarScene is false unless a subclass overrides it, and it is passed to the
		// shared process on every call.
		ShopPurchaseProcess.Instanse.ShowShopItemInformation( shopItem, canEquipAvatarScene );
	}

	protected void OnDecide(ShopItemDataEntity shopItem, int requestAmount  )
	{
		ShopPurchaseProcess.Instanse.OnDecide(shopItem, requestAmount, canEquipAvatarScene );
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Blue;
	}
}
