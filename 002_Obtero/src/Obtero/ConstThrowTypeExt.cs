/*
 * Tells whether a throw type is one of the special moves in a fixed list.
 */
using System;
using System.Collections.Generic;

namespace Obtero
{
	public static class ConstThrowTypeExt
	{
		public static bool IsSpecialMove( this Const.ThrowType throwType )
		{
			// Searches the seven-entry list in order; a throw type not in the list counts as an
			// ordinary throw.
			return specialThrows.Contains( throwType );
		}
		
		private static readonly List<Const.ThrowType> specialThrows = new List<Const.ThrowType>()
		{
			Const.ThrowType.RainDragonBall,
			Const.ThrowType.FlyDragonBall,
			Const.ThrowType.SkyDragonBall,
			Const.ThrowType.WhiteDragonBall,
			Const.ThrowType.GaryoTenseiBall,
			Const.ThrowType.PenerateBall,
			Const.ThrowType.UpperBall,
		};
	}
}
