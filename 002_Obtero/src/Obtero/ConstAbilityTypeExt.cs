/*
 * Maps each ability type to its display strings, a snake_case key, and a gauge sprite and colour,
 * using switch tables with a fallback for any value not listed. Label, SpacingLabel and ShortLabel
 * give the full, space-padded and one-character forms. GaugeBarSpriteName and GaugeColor pair the
 * abilities the same way: Power with Velocity, Meet with Control, and Run with BreakingBall. Each
 * pair shares one bar sprite and one colour.
 */
using UnityEngine;
using BeltelioUtil = Beltelio.Util;

namespace Obtero
{
	public static class ConstAbilityTypeExt
	{
		/// <summary>
		/// 表示用の表記
		/// </summary>
		public static string Label( this Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Fielding:    return "守備";
			case Const.AbilityType.Power:       return "長打";
			case Const.AbilityType.Meet:        return "選球";
			case Const.AbilityType.Run:         return "速度";
			case Const.AbilityType.Velocity:    return "球威";
			case Const.AbilityType.Control:     return "控球";
			case Const.AbilityType.BreakingBall:return "變化球";
			}
			// Any value outside the seven listed types gets an empty string rather than an
			// exception.
			return string.Empty;
		}
		
		/// <summary>
		/// 表示用の表記、二文字の間に空白を開ける
		/// </summary>
		public static string SpacingLabel( this Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Fielding:    return "守　備";
			case Const.AbilityType.Power:       return "長　打";
			case Const.AbilityType.Meet:        return "選　球";
			case Const.AbilityType.Run:         return "速　度";
			case Const.AbilityType.Velocity:    return "球　威";
			case Const.AbilityType.Control:     return "控　球";
			// The three-character label already fills the width, so it is returned unpadded, the
			// same as in Label.
			case Const.AbilityType.BreakingBall:return "變化球";
			}
			return string.Empty;
		}

		/// <summary>
		/// 短縮形
		/// </summary>
		public static string ShortLabel( this Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Fielding:    return "守";
			case Const.AbilityType.Power:       return "力";
			case Const.AbilityType.Meet:        return "選";
			case Const.AbilityType.Run:         return "速";
			case Const.AbilityType.Velocity:    return "威";
			case Const.AbilityType.Control:     return "控";
			case Const.AbilityType.BreakingBall:return "變";
			}
			return string.Empty;
		}
		
		public static string ToSnakeString( this Const.AbilityType abilityType )
		{
			// The key comes from the enum member name through CamelToSnake, so renaming a member
			// changes the key.
			return BeltelioUtil.StringUtil.CamelToSnake( abilityType.ToString( ) );
		}

		public static string GaugeBarSpriteName( this Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Power:
			case Const.AbilityType.Velocity:
				return "ability_gage_bar_red";
			case Const.AbilityType.Meet:
			case Const.AbilityType.Control:
				return "ability_gage_bar_orange";
			case Const.AbilityType.Run:
			case Const.AbilityType.BreakingBall:
				return "ability_gage_bar_green";
			}
			// Fielding and any unlisted value fall through to the blue bar. GaugeColor has a
			// matching fallback, so the bar and the tint stay in step.
			return "ability_gage_bar_blue";
		}

		public static Color GaugeColor( this Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Power:
			case Const.AbilityType.Velocity:
				return BeltelioUtil.ColorUtil.HexToColor( "ec3030" );
			case Const.AbilityType.Meet:
			case Const.AbilityType.Control:
				return BeltelioUtil.ColorUtil.HexToColor( "ff7f18" );
			case Const.AbilityType.Run:
			case Const.AbilityType.BreakingBall:
				return BeltelioUtil.ColorUtil.HexToColor( "bff409" );
			}
			return BeltelioUtil.ColorUtil.HexToColor( "009cff" );
		}

		public static Color UpGaugeColor( this Const.AbilityType abilityType )
		{
			// Returns the same colour for every ability type; the parameter only lets this be
			// called as an extension.
			return BeltelioUtil.ColorUtil.HexToColor( "fff952" );
		}
	}
}
