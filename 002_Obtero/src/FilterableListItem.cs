/*
 * Shows or hides each row by its FilterableListItemParam's hideFlag when the row is set up.
 */
using UnityEngine;

public class FilterableListItem : ListItemBase
{
	public FilterableListItemParam filterableParam { get; private set; }
	
	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);

		filterableParam = (FilterableListItemParam) listItemParam;
		if (listItemParam != null)
		{
			this.gameObject.SetActive(!filterableParam.hideFlag);
		}
	}
}
