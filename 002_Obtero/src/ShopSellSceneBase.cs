using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// シーン基底。
/// ショップ売却系のシーンのルート。
/// </summary>
public class ShopSellSceneBase : SceneRoot, IDisplayCoinAndGoldScene
{
	/// <summary>
	/// ゴールド
	/// </summary>
	[SerializeField]
	protected NumberImage currentGoldNumber;

	/// <summary>
	/// 完重石
	/// </summary>
	[SerializeField]
	protected NumberImage currentCoinNumber;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	public override void InitAsync(System.Action onComplete)
	{
		// Gold and coin displays refresh only after the gold query succeeds. If it fails, loading
		// still completes with whatever values were shown before.
		MarketServiceGenerated.New()
			.GoldInformation(false,
				onSuccess: (int havingAmount, int free, int paid) => {
					UpdateGoldDisplay();
					UpdateCoinDisplay();
					base.InitAsync(onComplete);
				},
				onFailure: metadata => {
					base.InitAsync(onComplete);
					SystemMessageManager.Instance.HandleError(metadata);
				});
	}

	/// <summary>
	/// アイテム購入・売却後にゴールド表記を更新。
	/// </summary>
	public void UpdateGoldDisplay()
	{
		if(currentGoldNumber != null)
		{
			currentGoldNumber.SetNumber(MyUserData.Instance.gold);
		}
	}

	/// <summary>
	/// アイテム売却後に所持重石表記を更新。
	/// </summary>
	public void UpdateCoinDisplay()
	{
		if(currentCoinNumber != null)
		{
			currentCoinNumber.SetNumber(MyUserData.Instance.coin);
		}
	}

	/// <summary>
	/// ナビの表示タイプ。
	/// </summary>
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.Empty;
	}

	/// <summary>
	/// フッターの表示タイプ。
	/// </summary>
	protected override FooterParam GetFooterParam()
	{
		return new FooterParam(CommonScene.FooterType.Empty, false);
	}

	public override void Init()
	{
		base.Init();
	}

	/// <summary>
	/// アイテム売却完了のコールバックを登録する
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void AddCompleteEvent(System.Action callback)
	{
		ShopSellProcess.Instanse.AddCompleteEvent(callback);
	}

	/// <summary>
	/// アイテム売却完了のコールバックを削除する
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void RemoveCompleteEvent(System.Action callback)
	{
		ShopSellProcess.Instanse.RemoveCompleteEvent(callback);
	}

	/// <summary>
	/// アイテムを売却画面を表示。
	/// </summary>
	/// <param name="userItem">User item.</param>
	protected void ShowShopSellItemInfomation(UserItemBase userItem)
	{
		ShopSellProcess.Instanse.ShowShopSellItemInfomation(userItem);
	}

	/// <summary>
	/// 複数のアイテムを売却する時の画面を表示。
	/// </summary>
	/// <param name="userItems">User item.</param>
	protected void ShowShopMultiSellItemInfomation(List<UserItemBase> userItems, System.Action onCancel)
	{
		ShopSellProcess.Instanse.ShowShopMultiSellItemInfomation(userItems, onCancel);
	}

	/// <summary>
	/// ユーザー拡張ユニット売却画面を表示
	/// </summary>
	/// <param name="extension"></param>
	protected void ShowShopSellExtensionInfomation(UserExtensionLargeData extension)
	{
		// The cast to object sends this to the type-dispatching overload, which picks the
		// extension window.
		ShopSellProcess.Instanse.ShowShopSellItemInfomation((object)extension);
	}

	/// <summary>
	/// ヘッダビューのタイプを返す。ヘッダ画像を作成するとき使用。
	/// 指定しないとTitle2Topとして表示する。
	/// </summary>
	/// <returns>The header type.</returns>
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }
}
