/*
 * Shows the icon for what a gacha group costs. Load picks a sprite name from the group's item or
 * its gacha type and asks the sprite to show it from the item-icon asset. When that load
 * completes, OnTextureCompleted sizes the sprite to its pixels, and OnDestroy clears the atlas.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Common;

/// <summary>
/// ガチャの回数を表示する画面
/// </summary>
public class GachaAmountIcon : BaseScript
{
	// 回数テキスト用
	[SerializeField]
	UISprite _sprite;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Load(GachaGroupData gachaGroup)
	{
		// アイテムのテクスチャアドレスを作る
		var address = AssetInfo.GetItemIconAssetInfo();

		// Stays empty when no branch below assigns it, and Show is still called with it.
		string spriteName = string.Empty;
		
		// アイテム情報を取得しに行く
		if (gachaGroup.itemId.HasValue)
		{
			// An item ID takes precedence: a group that has one never reaches the gacha-type
			// checks.
			var itemData = MasterDataManager.GetItem(gachaGroup.itemId.Value);

			// アイテム情報があったら・・
			if (itemData != null)
			{
				spriteName = SpriteNameUtil.GetItemIconName(itemData.GetImageNumber());
			}
			else
			{
				// Only logs; Load goes on and shows the still-unset sprite name.
				Debug.Log("ItemData not Found");
			}
		}
		else if (gachaGroup.gachaType == GachaGroupData.GachaType.GachaPoint)
		{
			// ガチャポだったら
			spriteName = "icon_gacha_point";
		}
		else if (gachaGroup.gachaType == GachaGroupData.GachaType.Gold)
		{
			// ゴールドだったら
			spriteName = "icon_gold";
		}
		else if (gachaGroup.gachaType == GachaGroupData.GachaType.GachaVoucher)
		{
			// Any other gacha type without an item ID leaves the name unset.
			spriteName = "icon_gacha_voucher";
		}

		// テクスチャ
		_sprite.Show(address.AssetBundleName, address.AssetName, spriteName)
			.OnCompleted(OnTextureCompleted);

	}

	/// <summary>
	/// Runs from Show's completion, so MakePixelPerfect sizes the widget to the texture only after
	/// it has arrived.
	/// </summary>
	private void OnTextureCompleted (Operation operation)
	{
		// アイコンのテクスチャの読み込みが終わったのでドットバイドット調整すれば
		_sprite.MakePixelPerfect();
	}

	/// <summary>
	/// スプライト解放（画面切り替わるときは必ず呼ぶこと！）
	/// </summary>
	public override void OnDestroy ()
	{
		// Drops the atlas reference before the base teardown runs.
		_sprite.atlas = null;
		base.OnDestroy ();
	}
}
