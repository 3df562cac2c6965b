/*
 * Maps each cutie ability type to its labels, a snake_case key, a gauge colour, and icon and label
 * sprite names. Unlisted values get an empty label, or for GaugeColor the fallback colour that
 * Love also uses. Both sprite-name methods are built on ToSnakeString, so they depend on the enum
 * member names.
 */
using UnityEngine;
using BeltelioUtil = Beltelio.Util;

namespace Obtero
{
	public static class ConstCutieAbilityTypeExt
	{
		/// <summary>
		/// 表示用の表記
		/// </summary>
		public static string Label( this Const.CutieAbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.CutieAbilityType.Vitality:       return "元気";
			case Const.CutieAbilityType.Intelligence:   return "学力";
			case Const.CutieAbilityType.Charm:          return "魅力";
			case Const.CutieAbilityType.Love:           return "好感度";
			}
			// Any value beyond the four listed types returns an empty string.
			return string.Empty;
		}
        
        /// <summary>
        /// 表示用の表記、二文字の間に空白を開ける
        /// </summary>
        public static string SpacingLabel( this Const.CutieAbilityType abilityType )
        {
            switch ( abilityType ) {
			case Const.CutieAbilityType.Vitality:       return "元　気";
			case Const.CutieAbilityType.Intelligence:   return "学　力";
			case Const.CutieAbilityType.Charm:          return "魅　力";
            // Love's label already has three characters, so it gets no padding space.
            case Const.CutieAbilityType.Love:           return "好感度";
			}
            return string.Empty;
        }
        
		/// <summary>
		/// 短縮表記
		/// </summary>
		public static string ShortLabel( this Const.CutieAbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.CutieAbilityType.Vitality:       return "元";
			case Const.CutieAbilityType.Intelligence:   return "学";
			case Const.CutieAbilityType.Charm:          return "魅";
            case Const.CutieAbilityType.Love:           return "好";
			}
			return string.Empty;
		}
		
		public static string ToSnakeString( this Const.CutieAbilityType abilityType )
		{
			return BeltelioUtil.StringUtil.CamelToSnake( abilityType.ToString( ) );
		}
        
        public static Color GaugeColor( this Const.CutieAbilityType abilityType )
        {
            switch ( abilityType ) {
			case Const.CutieAbilityType.Vitality:       return BeltelioUtil.ColorUtil.HexToColor( "ff6000" );
			case Const.CutieAbilityType.Intelligence:   return BeltelioUtil.ColorUtil.HexToColor( "25c700" );
			case Const.CutieAbilityType.Charm:          return BeltelioUtil.ColorUtil.HexToColor( "d238ff" );
			}
            // Love has no case of its own and shares this fallback colour with any unlisted value.
            return BeltelioUtil.ColorUtil.HexToColor( "ff8e8e" );
        }
        
		public static Color UpGaugeColor( this Const.CutieAbilityType abilityType )
		{
			return BeltelioUtil.ColorUtil.HexToColor( "fff952" );
		}
        
        public static string GetIconSpriteName( this Const.CutieAbilityType abilityType )
        {
            // Joins a fixed prefix to the ToSnakeString key, so every ability needs a sprite named
            // after its key.
            return "ability_icon_" + abilityType.ToSnakeString( );
        }
        
        public static string GetLabelSpriteName( this Const.CutieAbilityType abilityType )
        {
            // Uses the same scheme as GetIconSpriteName with a different prefix, so each ability
            // needs both sprites.
            return "ability_label_" + abilityType.ToSnakeString( );
        }
	}
}
