/*
 * Classifies a defence position as pitcher, fielder or neither, and gives its full and
 * one-character display names. The nine positions from Pitcher to Right count as on the field. Any
 * other value maps to FieldingPositionType.None, the bench name or a dash, and InGame returns
 * false for it.
 */
namespace Obtero
{
	public static class ConstDefencePositionExt
	{
		public static Const.FieldingPositionType GetFieldingPositionType( this Const.DefencePosition position )
		{
			switch ( position ) {
			case Const.DefencePosition.Pitcher:
				return Const.FieldingPositionType.Pitcher;
			
			case Const.DefencePosition.Catcher:
			case Const.DefencePosition.First:
			case Const.DefencePosition.Second:
			case Const.DefencePosition.Third:
			case Const.DefencePosition.Short:
			case Const.DefencePosition.Left:
			case Const.DefencePosition.Center:
			case Const.DefencePosition.Right:
				// Catcher is grouped with the fielders, so only Pitcher yields the Pitcher type.
				return Const.FieldingPositionType.Fielder;
			}
			return Const.FieldingPositionType.None;
		}
		
		public static string GetPositionName( this Const.DefencePosition position ) 
		{
			switch ( position ) {
			case Const.DefencePosition.Pitcher:	return "投手";
			case Const.DefencePosition.Catcher:	return "捕手";
			case Const.DefencePosition.First:	return "一壘手";
			case Const.DefencePosition.Second:	return "二壘手";
			case Const.DefencePosition.Third:	return "三壘手";
			case Const.DefencePosition.Short:	return "游擊手";
			case Const.DefencePosition.Left:	return "左外野手";
			case Const.DefencePosition.Center:	return "中外野手";
			case Const.DefencePosition.Right:	return "右外野手";
			}
			// Any value that is not one of the nine fielded positions is shown with the bench
			// label.
			return "板凳";
		}
		
		public static string GetPositionShortName( this Const.DefencePosition position ) 
		{
			switch ( position ) {
			case Const.DefencePosition.Pitcher:	return  "投";
			case Const.DefencePosition.Catcher:	return  "捕";
			case Const.DefencePosition.First:	return  "一";
			case Const.DefencePosition.Second:	return  "二";
			case Const.DefencePosition.Third:	return  "三";
			case Const.DefencePosition.Short:	return  "遊";
			case Const.DefencePosition.Left:	return  "左";
			case Const.DefencePosition.Center:	return  "中";
			case Const.DefencePosition.Right:	return  "右";
			}
			return  "-";
		}
		
		/// <summary>
		/// Returns true for exactly the nine positions that GetFieldingPositionType maps to Pitcher
		/// or Fielder, so the two methods agree.
		/// </summary>
		public static bool InGame( this Const.DefencePosition position ) 
		{
			switch ( position ) {
			case Const.DefencePosition.Pitcher:
			case Const.DefencePosition.Catcher:	
			case Const.DefencePosition.First:	
			case Const.DefencePosition.Second:	
			case Const.DefencePosition.Third:	
			case Const.DefencePosition.Short:	
			case Const.DefencePosition.Left:	
			case Const.DefencePosition.Center:	
			case Const.DefencePosition.Right:
				return true;
			}
			return false;
		}
	}
}
