/*
 * Reads and copies a player's upper ability values per ability type, and sums them over the
 * abilities a position practises. It also gives a bonus point limit once the player's total
 * ability reaches its maximum.
 */
namespace Obtero.Models.Data
{
	public static class PlayerUpperAbilityExt
	{
		public static int GetTotalUpperAbility( this PlayerUpperAbilityEntity self, PositionData positionData )
		{
			int total = 0;
			// Only the abilities in the position's practice list count; all other types add
			// nothing.
			foreach ( Const.AbilityType type in positionData.abilityTypesForPractice ) {
				total += self.GetUpperAbility( type );
			}			
			return total;
		}
		
		public static int GetUpperAbility( this PlayerUpperAbilityEntity self, Const.AbilityType abilityType )
		{
			switch ( abilityType ) {
			case Const.AbilityType.Fielding:	return self.upperFielding;
			case Const.AbilityType.Meet:		return self.upperMeet;
			case Const.AbilityType.Run:			return self.upperRun;
			case Const.AbilityType.Power:		return self.upperPower;
			case Const.AbilityType.Velocity:	return self.upperVelocity;
			case Const.AbilityType.Control:		return self.upperControl;
			case Const.AbilityType.BreakingBall:return self.upperBreakingBall;
			}
			// Unlisted ability types count as 0 in the sum.
			return 0;
		}
		
		public static int GetUpperAbilityBonus<T>( this T self ) 
			where T : PlayerNormalData, PlayerUpperAbilityEntity, AbilityEntity
		{
			var max = self.GetMaxTotalAbility( );
			var total = self.GetTotalAbility( );
			// At or above the maximum, the player gets the master data's bonus point limit; below
			// it, the bonus is 0.
			if ( max <= total ) {
				return Common.MasterDataManager.abilityBonusPointLimit;
			}
			return 0;
		}
		
		public static void MergeUpperAbility( this PlayerUpperAbilityEntity self, PlayerUpperAbilityEntity another )
		{
			// Copies all seven upper values from the other entity, overwriting the current ones.
			self.upperFielding = another.upperFielding;
			self.upperPower = another.upperPower;
			self.upperMeet = another.upperMeet;
			self.upperRun = another.upperRun;
			self.upperVelocity = another.upperVelocity;
			self.upperControl = another.upperControl;
			self.upperBreakingBall = another.upperBreakingBall;
		}
	}
}
