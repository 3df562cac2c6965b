/*
 * Reads and copies a player's league sync state: whether it is synced to a league, that league's
 * data, and the adjusted ability used while synced. A syncedLeagueId of zero means not synced. The
 * adjusted ability is used only when the player is synced and the ability is non-null; otherwise
 * the player's own ability applies.
 */
using Obtero.Common;

namespace Obtero.Models.Data
{
	public static class LeagueSyncPlayerExt
	{
		public static bool IsSyncedLeague ( this LeagueSyncPlayerEntity self )
		{
			// Zero marks a player that is not synced.
			return ( self.syncedLeagueId != 0 );
		}

		public static LeagueMinimumData GetSyncedLeagueData( this LeagueSyncPlayerEntity self )
		{
			// Looks up the league data only for a synced player; otherwise returns null.
			return self.IsSyncedLeague( ) ? MasterDataManager.GetLeagueData( self.syncedLeagueId ) : null;
		}

		/// <summary>
		/// リーグ連携調整された能力がリーグの最大能力かどうか。
		/// データが存在しなければfalse
		/// </summary>
		public static bool IsLeagueSyncAbility<T>( this T self )
			where T : PlayerNormalData, LeagueSyncPlayerEntity, AbilityEntity
		{
			if( self.IsSyncedLeague( ) && self.leagueSyncPlayerAbility != null ) {
				var leagueData = self.GetSyncedLeagueData( );
				// Compares the league's maximum total for this player with the synced ability's
				// total, computed from the player's position data; equal totals mean the player is
				// at the cap.
				var maxAbility = leagueData.GetPlayerMaxTotalAbility( self );
				return ( maxAbility == self.leagueSyncPlayerAbility.GetTotalAbility( self.positionData ) );
			}
			return false;
		}

		public static AbilityEntity GetLeagueSyncAbility<T>( this T self )
			where T : PlayerMinimumData, LeagueSyncPlayerEntity, AbilityEntity
		{
			if ( self.IsSyncedLeague( ) && self.leagueSyncPlayerAbility != null ) {
				return self.leagueSyncPlayerAbility;
			}
			// The player itself serves as the ability when it is not synced or has no adjusted
			// ability.
			return self;
		}

		public static int GetLeagueSyncTotalAbility<T>( this T self )
			where T : PlayerNormalData, LeagueSyncPlayerEntity, AbilityEntity
		{
			return self.GetLeagueSyncAbility( ).GetTotalAbility( self.positionData );
		}

		/// <summary>
		/// リーグ連携データをマージする
		/// </summary>
		public static void MergeLeagueSyncPlayer( this LeagueSyncPlayerEntity self, LeagueSyncPlayerEntity another )
		{
			// Overwrites both sync fields with the other entity's values; a null ability on the
			// other entity clears this one.
			self.syncedLeagueId = another.syncedLeagueId;
			self.leagueSyncPlayerAbility = another.leagueSyncPlayerAbility;
		}
	}
}
