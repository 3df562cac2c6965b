/*
 * Builds sprite names and display text for an elemental attribute. Each sprite name is a fixed
 * prefix plus the lower-cased enum member name, so every attribute value needs matching sprites.
 * ExtensionName and ExtensionExplanation cover only Red, Green and Blue, and return an empty
 * string otherwise.
 */
using System;

namespace Obtero
{
	public static class ConstElementalAttributeExt
	{
		public static string ThumbIconSpriteName( this Const.ElementalAttribute ea )
		{
			return "thumb_item_extention_slot_" + ea.ToString( ).ToLower( );
		}

		public static string ThumbLargeIconSpriteName( this Const.ElementalAttribute ea )
		{
			return "thumb_extention_" + ea.ToString( ).ToLower( );
		}

		public static string ItemBackgroundSpriteName( this Const.ElementalAttribute ea )
		{
			return "thumb_item_back_" + ea.ToString( ).ToLower( );
		}

		public static string ExtensionIconSpriteName( this Const.ElementalAttribute ea )
		{
			// Builds the same string as ThumbLargeIconSpriteName.
			return "thumb_extention_" + ea.ToString( ).ToLower( );
		}

		public static string ExtensionName( this Const.ElementalAttribute ea )
		{
			switch ( ea ) {
			case Const.ElementalAttribute.Red:	return "紅色鬪魂";
			case Const.ElementalAttribute.Green:	return "綠色鬪魂";
			case Const.ElementalAttribute.Blue:	return "藍色鬪魂";
			}
			return string.Empty;
		}
		
		public static string ExtensionExplanation( this Const.ElementalAttribute ea )
		{
			switch ( ea ) {
			case Const.ElementalAttribute.Red:	return "可強化紅色棒球道具的鬪魂";
			case Const.ElementalAttribute.Green:	return "可強化綠色棒球道具的鬪魂";
			case Const.ElementalAttribute.Blue:	return "可強化藍色棒球道具的鬪魂";
			}
			return string.Empty;
		}
	}
}
