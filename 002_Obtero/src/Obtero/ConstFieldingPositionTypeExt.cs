/*
 * Gives per-role data for the pitcher and fielder position types: ids, localized descriptions,
 * keys, names, the abilities and ranking stats each role uses, and lineup counts. It also picks
 * the sort to apply when listing game items for a role. Several methods return null, zero or an
 * empty string for None or unlisted values, so callers must handle those results.
 */
using Obtero.Models.Data;

namespace Obtero
{
	public static class ConstFieldingPositionTypeExt
	{
		public static int GetId( this Const.FieldingPositionType self )
		{
			// The id is the enum's underlying integer value.
			return ( int )self;
		}
		
		public static string GetDescription( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			// The text is looked up in Localization by key, so these keys must exist in the
			// localization data.
			case Const.FieldingPositionType.Pitcher:	return Localization.instance.Get( "position_pitcher_description" );
			case Const.FieldingPositionType.Fielder:	return Localization.instance.Get( "position_fielder_description" );
			}
			return string.Empty;
		}
		
		public static string GetLabel( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			case Const.FieldingPositionType.Pitcher:	return "pitcher";
			case Const.FieldingPositionType.Fielder:	return "fielder";
			}
			// None and unlisted values give null, unlike GetName, which has a label for None.
			return null;
		}
		
		public static string GetName( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			case Const.FieldingPositionType.None:		return "無";
			case Const.FieldingPositionType.Pitcher:	return "投手";
			case Const.FieldingPositionType.Fielder:	return "野手";
			}
			return null;
		}
		
		public static Const.AbilityType[] GetAbilityTypeList( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			// None returns null rather than an empty array, so callers that loop over the result
			// must check for it.
			case Const.FieldingPositionType.None:		return null;
			// Fielding is the last entry for both roles; the first three entries differ by role.
			case Const.FieldingPositionType.Pitcher:	return new []
			{
				Const.AbilityType.Velocity,
				Const.AbilityType.Control,
				Const.AbilityType.BreakingBall,
				Const.AbilityType.Fielding,
			};
			case Const.FieldingPositionType.Fielder:	return new []
			{
				Const.AbilityType.Power,
				Const.AbilityType.Meet,
				Const.AbilityType.Run,
				Const.AbilityType.Fielding,
			};
			}
			return null;
		}

		public static int GetNumStartingMember( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			// Two pitchers are starting members but GetNumNeedPlayGame needs only one, while
			// fielders need eight in both.
			case Const.FieldingPositionType.Pitcher:	return 2;
			case Const.FieldingPositionType.Fielder:	return 8;
			}
			return 0;
		}
		
		public static int GetNumNeedPlayGame( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			case Const.FieldingPositionType.Pitcher:	return 1;
			case Const.FieldingPositionType.Fielder:	return 8;
			}
			return 0;
		}
		
		public static SortUtil.SortInfo GetSortInfoFromItemType( this Const.FieldingPositionType self, ItemBase.ItemType type, Const.SortOrder sortOrder )
		{
			// Defaults to the GetDate sort in the caller's order; items that are not game items
			// keep this default.
			SortUtil.SortInfo info = new SortUtil.SortInfo( Const.SortType.GetDate, sortOrder );
			if ( type.IsGameItem( ) ) {
				// Game items default to the Fielding sort. Bat, Glove and Spike then switch to an
				// ability tied to the role; for example, a Glove sorts by Velocity for a Pitcher
				// and by Meet for a Fielder. With None as the role, these items stay on Fielding.
				info.type = Const.SortType.Fielding;
				
				switch ( type ) {
				case ItemBase.ItemType.Bat: 
					if ( self == Const.FieldingPositionType.Fielder ) {
						info.type = Const.SortType.Power;
					} else if ( self == Const.FieldingPositionType.Pitcher ) {
						info.type = Const.SortType.BreakingBall;
					}
					break;
				case ItemBase.ItemType.Glove:
					if ( self == Const.FieldingPositionType.Fielder ) {
						info.type = Const.SortType.Meet;
					} else if ( self == Const.FieldingPositionType.Pitcher ) {
						info.type = Const.SortType.Velocity;
					}
					break;
				case ItemBase.ItemType.Spike:
					if ( self == Const.FieldingPositionType.Fielder ) {
						info.type = Const.SortType.Run;
					} else if ( self == Const.FieldingPositionType.Pitcher ) {
						info.type = Const.SortType.Control;
					}
					break;
				}
			}
			return info;
		}
		
		public static Const.PlayerRankingType[] GetPlayerRankingTypeList( this Const.FieldingPositionType self )
		{
			switch ( self ) {
			case Const.FieldingPositionType.Pitcher:	return new []
			{
				Const.PlayerRankingType.Win,
				Const.PlayerRankingType.EarnedRun,
				Const.PlayerRankingType.Strikeout,
			};
			case Const.FieldingPositionType.Fielder:	return new []
			{
				Const.PlayerRankingType.BattingAverage,
				Const.PlayerRankingType.Homerun,
				Const.PlayerRankingType.Ribby,
				Const.PlayerRankingType.Steal,
			};
			}
			// None and unlisted values have no ranking list and return null.
			return null;
		}
	}
}
