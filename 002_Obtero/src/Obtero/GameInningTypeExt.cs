/*
 * Converts an inning type to a zero-based index, and swaps batting-first with field-first.
 */
using System;

namespace Obtero
{
	public static class GameInningTypeExt
	{
		public static int Index( this Const.GameInningType result )
		{
			// Subtracts one from the enum value and clamps zero or negative values to 0; for
			// example, 1 gives 0 and 2 gives 1.
			return ( 0 < ( int )result ) ? ( int )result - 1 : 0 ;
		}
		
		public static Const.GameInningType Reverse( this Const.GameInningType result )
		{
			if ( result == Const.GameInningType.BattingFirst ) {
				return Const.GameInningType.FieldFirst;
			} else if ( result == Const.GameInningType.FieldFirst ) {
				return Const.GameInningType.BattingFirst;
			}
			// Any value other than the two batting orders throws, so callers must pass only those
			// two.
			throw new Exception( "因無法Reverse而意圖ReverseConst.GameInningType。" );
		}
	}
}
