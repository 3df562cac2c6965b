/*
 * Lists the sort orders offered for a sort type: Kind and Personality allow only ascending, and
 * every other type allows both.
 */
namespace Obtero
{
	public static class ConstSortTypeExt
	{
		public static Const.SortOrder[] CanUseSortOrders( this Const.SortType sortType )
		{
			switch ( sortType ) {
			case Const.SortType.Kind:
			case Const.SortType.Personality:
				return new []{ Const.SortOrder.Ascending };
			}
			return new []{ Const.SortOrder.Ascending, Const.SortOrder.Descending };
		}
	}
}
