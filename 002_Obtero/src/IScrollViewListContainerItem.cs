using UnityEngine;

/// <summary>
/// Contract for scroll view list items that are created, cached and either recycled or returned to
/// the pools.
/// </summary>
public interface IScrollViewListContainerItem
{
	#region properties

	int instantiatePrefabId{ get; set; }

	GameObject cachedGameObject{ get; }// called each time created or cached

	Bounds cacheBounds{ get; set; }// called each time created or cached

	bool canRecycle{ get; } // if false - return to the pools
	#endregion

	#region functions

	void OnCheckWithinRange(bool withinRange);// this function is called each time value is polled, be careful when there are still considerable amount of items on UIScrollList

	void OnPreDestroyListItem(bool toCache);// called before destroying, you can set toCache to false before this method is being called to prevent caching
	#endregion
}
