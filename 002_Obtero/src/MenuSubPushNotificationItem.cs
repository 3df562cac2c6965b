using UnityEngine;

using Obtero.Models.Data;

using PushCategory = Obtero.Models.Data.UserPushNotificationSwitchDetailData.PushCategory;

/// <summary>
/// Binds one tab control to one push category; the pair is assigned in the inspector.
/// </summary>
public class MenuSubPushNotificationItem : MonoBehaviour {
	[SerializeField] private TabController _tabController;
	[SerializeField] private PushCategory _category;

	public TabController tabController {
		get { return _tabController; }
	}

	public PushCategory category {
		get { return _category; }
	}
}
