using UnityEngine;

/// <summary>
/// A list container entry with nothing of its own to show (also the padding placeholders); the
/// container may always recycle it.
/// </summary>
public class ScrollViewListContainerItem : MonoBehaviour, IScrollViewListContainerItem
{
	private GameObject _cachedGameObject;

	public int instantiatePrefabId { get; set; }

	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	public Bounds cacheBounds { get; set; }

	public virtual bool canRecycle { get { return true; } }

	public virtual void OnCheckWithinRange(bool withinRange)
	{
	}

	public virtual void OnPreDestroyListItem(bool toCache)
	{
	}
}
