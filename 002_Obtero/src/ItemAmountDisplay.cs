/*
 * Renders an item count into a NumberImage at a fixed depth, optionally as count/max. Setup picks
 * what to count and stores it. UpdateDisplay reads the current user data each time it is called,
 * so callers can refresh the number after the data changes without calling Setup again.
 */
using System.Linq;
using UnityEngine;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;

public class ItemAmountDisplay : MonoBehaviour
{
	[SerializeField] NumberImage _itemAmount;
	[SerializeField] int _depth;

	/// <summary>
	/// Counting mode kept between calls; extension mode takes priority over the product type.
	/// </summary>
	private ProductType _itemType = ProductType.Unknown;
	private bool _showMax = false;
	private bool _showExtentionAmount = false;

	public void Setup( ItemListSceneBase.ListType type, bool showMax = false )
	{
		switch ( type )
		{
		// アイテムリストに数は出さない
		case ItemListSceneBase.ListType.All:
			gameObject.SetActive( false );
			break;
		// 拡張一覧には専用のメソッドで設定するので通らないけど一応実装
		case ItemListSceneBase.ListType.Extension:
			gameObject.SetActive( true );
			SetupForExtension( showMax );
			break;
		// スキルブック一覧の数量
		case ItemListSceneBase.ListType.SkillBook:
			gameObject.SetActive( true );
			Setup( ProductType.Skillbook, showMax );
			break;
		default:
			gameObject.SetActive( false );
			break;
		}
	}

	public void Setup( ProductType type, bool showMax = false  )
	{
		_itemType = type;
		_showMax = showMax;
		_showExtentionAmount = false;

		UpdateDisplay();
	}

	public void SetupForExtension( bool showMax = false  )
	{
		_itemType = ProductType.Unknown;
		_showMax = showMax;
		_showExtentionAmount = true;

		UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		string amount = string.Empty;

		if( _showExtentionAmount )
		{
			// Only extensions not attached to a game item are counted, and a null or zero attached
			// id both mean free.
			var exts = MyUserData.Instance.userExtensions.Where( ext => !ext.attachedUserGameItemId.HasValue || ext.attachedUserGameItemId.Value == 0 );
			amount = exts.Count().ToString();
			if ( _showMax )
			{
				amount += "/" + MasterDataManager.maxExtentionAmount;
			}
		}
		else
		{
			amount = GetItemTypeAmountText();
		}

		_itemAmount.SetNumberFormat( amount );
		_itemAmount.SetDepth( _depth );
	}

	private string GetItemTypeAmountText()
	{
		string amount = string.Empty;
		string separator = "/";

		switch ( _itemType )
		{
		case ProductType.GameItem:
			// Game items count list entries, while skill books below sum havingAmount. Three books
			// holding 2, 5 and 1 show 8, or 8/100 if the master limit is 100. Both types use
			// maxItemHavingAmount as the limit.
			amount = MyUserData.Instance.userGameItems.Count.ToString();
			if ( _showMax )
			{
				amount += separator + MasterDataManager.maxItemHavingAmount;				
			}
			break;
		case ProductType.Skillbook:
			var skillBooks = MyUserData.Instance.skillBooks;
			var amountTmp = 0;
			foreach( var item in skillBooks )
			{
				amountTmp += item.havingAmount;
			}

			amount = amountTmp.ToString();
			if ( _showMax )
			{
				amount += separator + MasterDataManager.maxItemHavingAmount;				
			}
			break;
		// Any other type, including Unknown, shows 0, or 0/0 with the limit on.
		default:
			amount = "0";
			if ( _showMax )
			{
				amount += separator + "0";				
			}
			break;
		}

		return amount;
	}

}
