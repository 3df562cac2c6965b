/*
 * Shows the equipped-status badge on an item: a text sprite and an optional frame. Setup picks the
 * label from the runtime type and the flags of a user item, and ShowText and ShowFrame can also be
 * called directly, as EquippedItemIconListItem does. Each path in Setup either shows one label or
 * ends in Hide, but showing never hides the other sprite, so callers that reuse the widget call
 * Hide first.
 */
using Obtero.Models.Data;
using UnityEngine;

public class EquippedItemStatusDisplay : MonoBehaviour
{
	/// <summary>
	/// スプライトを示すテキスト
	/// </summary>
	[SerializeField]
	private UISprite _textSprite = null;
	
	/// <summary>
	/// 枠
	/// </summary>
	[SerializeField]
	private UISprite _frameSprite = null;

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
		// Each sprite is optional and is only deactivated if it is currently active.
		if (_textSprite != null)
		{
			//テキスト
			if (_textSprite.gameObject.activeSelf == true)
			{
				_textSprite.gameObject.SetActive(false);
			}

		}


		if (_frameSprite != null)
		{
			//フレーム
			if (_frameSprite.gameObject.activeSelf == true)
			{
				_frameSprite.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="itemData">アイテムデータ</param>
	public void Setup( Obtero.Models.Data.UserItemBase itemData )
	{
		//NG
		if( itemData == null )
		{
			// A null item clears both sprites.
			this.Hide();
			return;
		}

		// For the large item type, equipped wins over "registered in a set". If neither flag is
		// set, control moves on to the game-item check.
		if( itemData is Obtero.Models.Data.UserItemLargeData )
		{
			//装備アイテム系
			var data = itemData as Obtero.Models.Data.UserItemLargeData;

			if( data.isEquipped == true )
			{
				this.ShowText( "label_equiped" );
				return;
			}
			else if( data.isRegisteredEquipmentSet == true )
			{
				this.ShowText( "label_equiped_set" );
				return;
			}
		}
		// Only the main-equipped game item adds the frame; sub-equipped shows text alone.
		if( itemData is Obtero.Models.Data.UserGameItemLargeData )
		{
			//装備アイテム系
			var data = itemData as Obtero.Models.Data.UserGameItemLargeData;

			if( data.isEquipped == true )
			{
				if( data.IsMainEquiped() == true )
				{
					this.ShowText("label_equiped_main");
					this.ShowFrame();
				}
				else
				{
					this.ShowText("label_equiped_sub");
				}
				return;
			}
			else if( itemData.isRegisteredEquipmentSet == true )
			{
				this.ShowText( "label_equiped_set" );
				return;
			}
		}

		
		// Reached when no label applies, for example an unequipped item that is in no set, or any
		// other item type.
		this.Hide();
	}

	/// <summary>
	/// テキストを表示
	/// </summary>
	/// <param name="spritenName">表示させるスプライト名</param>
	public void ShowText(string spritenName)
	{
		if (_textSprite == null)
		{
			return;
		}

		// The sprite name is set before MakePixelPerfect so the size matches the new sprite.
		_textSprite.spriteName = spritenName;
		_textSprite.MakePixelPerfect();
		_textSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// フレームを表示
	/// </summary>
	public void ShowFrame()
	{
		if (_frameSprite == null)
		{
			return;
		}
		
		// Only activates the frame; Hide is the way to turn it off.
		_frameSprite.gameObject.SetActive(true);
	}
}
