/*
 * Gives display names for skill action types and skill player types. It also decides whether a
 * skill of a given player type can be used, either by role alone or by a game player's batting
 * order and defence position.
 */
using Obtero.Models.Data;

namespace Obtero
{
	public static class ConstSkillExt
	{
		public static string LabelName( this Const.SkillActionType actionType )
		{
			switch ( actionType ) {
			case Const.SkillActionType.Active:	return "活躍";
			case Const.SkillActionType.Normal:	return "普通";
			}
			// Any action type other than Active and Normal is labelled as unusable.
			return "利用不可";
		}
		
		public static string LabelName( this Const.SkillPlayerType playerType )
		{
			switch ( playerType ) {
			case Const.SkillPlayerType.Batter:		return "打者";
			case Const.SkillPlayerType.Pitcher:		return "投手";
			case Const.SkillPlayerType.Fielding:	return "守備";
			case Const.SkillPlayerType.Bench:		return "板凳";
			default:								return "無條件";
			}
		}
		
		public static bool CanUse( this Const.SkillPlayerType playerType, Const.FieldingPositionType fieldingPositionType )
		{
			switch ( playerType ) {
			case Const.SkillPlayerType.Batter:		return fieldingPositionType == Const.FieldingPositionType.Fielder;
			case Const.SkillPlayerType.Pitcher:		return fieldingPositionType == Const.FieldingPositionType.Pitcher;
			case Const.SkillPlayerType.Fielding:	return fieldingPositionType == Const.FieldingPositionType.Fielder;
			}
			// Bench and any other player type are allowed for every role here. Only the overload
			// that takes a game player restricts Bench.
			return true;
		}
		
		public static bool CanUse( this Const.SkillPlayerType playerType, GamePlayerData player )
		{
			// Players with a positive orderNumber are checked by defence position; all other
			// players can use only Bench skills.
			if ( 0 < player.orderNumber ) {
				switch ( playerType ) {
					case Const.SkillPlayerType.Pitcher: return player.defencePosition == Const.DefencePosition.Pitcher;
					case Const.SkillPlayerType.Batter:
					case Const.SkillPlayerType.Fielding: return player.defencePosition != Const.DefencePosition.Pitcher;
				}
			} else if ( playerType == Const.SkillPlayerType.Bench ) {
				return true;
			}
			// Ends here as false for players in the order with a Bench or unlisted skill type, and
			// for players not in the order with any type other than Bench.
			return false;
		}
	}
}
