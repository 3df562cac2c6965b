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

	// The scene file filled the category and the tab controller with its off and on tabs.
	public MenuSubPushNotificationItem Setup( PushCategory category ) {
		_category = category;
		_tabController = gameObject.AddComponent<TabController>();
		_tabController.AddLabelTabs( "_off", "_on" );
		return this;
	}
}
