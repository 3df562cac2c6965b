/*
 * Picks the atlas sprite for one visual part of a meteor brick, building its name from the brick's
 * subtype, its hp and the part name. The name is then set directly or used as the prefix of a
 * frame animation.
 */
using System;
using UnityEngine;

/// <summary>
/// 隕石アイテムPartクラス
/// </summary>
public class MeteorItemPart : MonoBehaviour
{
//==========================================================================================
// MeteorItemPart: インスペクタ
//==========================================================================================
	[SerializeField]
	private UISprite			_sprite;						/*!< スプライト */
	[SerializeField]
	private UISpriteAnimation	_spriteAnimation;				/*!< スプライトアニメーション */

	[SerializeField]
	private bool	isReplaceByLife		= true;					/*!< 命を入れ替えるか */
	[SerializeField]
	private bool	isReplaceByType		= true;					/*!< 種類を入れ替えるか */

	[SerializeField]
	private string	partName			= string.Empty;			/*!< 部品名 */

//==========================================================================================
// MeteorItemPart: プロパティ
//==========================================================================================
	/// <summary>
	/// スプライトへのアクセサ
	/// </summary>
	public UISprite sprite
	{
		get { return (_sprite); }
		set { _sprite = value; }
	}

//==========================================================================================
// MeteorItemPart: 非公開関数
//==========================================================================================
	private string GetSpriteName(Obtero.Models.Data.MeteorBrickData meteorData, bool isFever)
	{
		// The name is type prefix, then life prefix, then partName; e.g. with type replacement
		// off, partName "body" and hp 2 give "common_2_body", and with life replacement also off,
		// "common_body".
		string	nameType  = string.Empty;
		
		if (isReplaceByType)
		{
			nameType += string.Format("{0}_", meteorData.GetMeteorSubType(isFever).ToString().ToLower());
		}
		else
		{
			nameType += "common_";
		}
		
		string	nameLife  = string.Empty;
		
		if (isReplaceByLife)
		{
			// Negative hp maps to 0, so hp -1 gives "0_".
			if (meteorData.hp >= 0)
			{
		   		nameLife += "" + meteorData.hp + "_";
			}
			else
			{
		   		nameLife += "0_";
			}
		}
		
		string	name	= nameType + nameLife + partName;
		return (name);
	}

//==========================================================================================
// MeteorItemPart: 公開関数
//==========================================================================================
	/// <summary>
	/// 情報を更新
	/// </summary>
	/// <param name="atlas">スプライトアトラス</param>
	/// <param name="meteorData">隕石データ</param>
	public void UpdateSprite(UIAtlas atlas, Obtero.Models.Data.MeteorBrickData meteorData, bool isFever)
	{
		// The name is built even when _sprite is null, so meteorData must not be null.
		string	name	= GetSpriteName(meteorData, isFever);
		
		if (_sprite != null)
		{
			_sprite.atlas	= atlas;
			
			if (_spriteAnimation != null)
			{
				// Animated parts use name_ as the frame prefix and start on frame name_1; if the
				// atlas lacks that frame, the part is hidden instead of showing a missing sprite.
				_spriteAnimation.namePrefix	= name + "_";

				string		animationName	= name + "_1";
				UISpriteData spriteData		= _sprite.atlas.GetSprite(animationName);
				if (spriteData == null)
				{
					_sprite.gameObject.SetActive(false);
				}
				else
				{
					_sprite.spriteName			= animationName;
					_sprite.MakePixelPerfect();
					_sprite.gameObject.SetActive(true);
				}
			}
			else
			{
				// Static parts are assigned without checking the atlas.
				_sprite.spriteName	= name;
				_sprite.MakePixelPerfect();
				_sprite.gameObject.SetActive(true);
			}
		}
	}
}
