/*
 * Builds the push-notification settings submenu: one toggle item per push category, each holding
 * an off/on tab controller. InitializeSettings must run after Awake: it fetches the server
 * settings, shows each stored switch on its item and only then registers OnChangeTab. A user
 * toggle then sends that category's new state to the server, updates the global notification flag
 * and reschedules the matching local notifications.
 */
using UnityEngine;
using System;

using Holoville.HOTween;

using Beltelio;

using Obtero.Assets;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

using Metadata = Obtero.Models.Data.Metadata;

public class MenuSubPushNotification : Beltelio.Scene.BaseScript {
	[SerializeField] private MenuSubPushNotificationItem[] _menuSubPushNotificationItems;

	public static string ACTIVE_COLOR_NAME   = "txt_submenu_active";
	public static string DISACTIVE_COLOR_NAME = "txt_submenu_disactive";

	public MenuSubPushNotification() { }

	public override void Awake() {
		// The scene file held an item per push category, each with its off and on tabs.
		var categories = (UserPushNotificationSwitchDetailData.PushCategory[])Enum.GetValues( typeof(UserPushNotificationSwitchDetailData.PushCategory) );
		// The array is sized from the enum itself, so adding a PushCategory value adds an item
		// with no other change here.
		_menuSubPushNotificationItems = new MenuSubPushNotificationItem[categories.Length];
		for( int i = 0; i < categories.Length; i++ ) {
			// Each item gets its own child object under this menu, named "_push" plus the category
			// name.
			GameObject item = new GameObject( "_push" + categories[i] ); item.transform.parent = transform;
			_menuSubPushNotificationItems[i] = item.AddComponent<MenuSubPushNotificationItem>().Setup( categories[i] );
		}
		base.Awake();
	}
	
	public override void Init() {
		base.Init();
	}

	public void InitializeSettings(Action onComplete) {
		// The success and failure callbacks both end by calling onComplete, so the caller is
		// released even when the Settings request fails.
		PushNotificationServiceGenerated.New().Settings(() => {
			var switches = MyUserData.Instance.pushSwitchSettings;
			foreach( var item in _menuSubPushNotificationItems ) {
				// Categories missing from the stored switches keep their default tab and get no
				// receiver, so toggling them never reaches OnChangeTab.
				if( switches.ContainsKey( (int)item.category ) ) {
					item.tabController.ChangeTabView( switches[ (int)item.category ], true );
					item.tabController.SetReceiver( gameObject, "OnChangeTab" );
				}
			}
			
			onComplete();
		}, (Metadata metadata) => {
			Debug.LogError( "Failed to access Settings api." );
			onComplete();
		} );
	}

	/// <summary>
	/// The tab index passed in is not used; which item changed is worked out by comparing the
	/// stored switches with every item's current tab.
	/// </summary>
	void OnChangeTab( int tabIndex ) {
		var changedTabItem = DeterminChangedTab();
		
		if( changedTabItem != null ) {
			var tabController   = changedTabItem.tabController;
			var targetCategory  = changedTabItem.category;

			PushNotificationServiceGenerated.New().Switch( (int)targetCategory, tabController.CurrentTab, () => {
				// Runs only after the server accepts the switch; a failed Switch request changes
				// nothing here.
				var isAllTabDisabled = IsAllTabDisabled();

				if( isAllTabDisabled ) {
					PushNotification.notificationEnabled = false;
				}
				else if( !isAllTabDisabled && !PushNotification.notificationEnabled ) {
					PushNotification.notificationEnabled = true;
				}

				// Only Game and Event reschedule the stored local notifications, and only Cutie
				// reschedules its own notification; other categories stop after the flag update.
				switch( targetCategory ) {
					case UserPushNotificationSwitchDetailData.PushCategory.Game:
					case UserPushNotificationSwitchDetailData.PushCategory.Event: {
						var localNotifications = MyUserData.Instance.localNotifications;
						ApplicationManager.Instance.ScheduleLocalNotification( localNotifications );
					} break;

					case UserPushNotificationSwitchDetailData.PushCategory.Cutie: {
						ApplicationManager.Instance.ScheduleCutieNotification();
					} break;
				}
			}, (Metadata metadata) => {
			} );
		}
	}

	/// <summary>
	/// Returns the first item whose current tab differs from the stored value for its category.
	/// Example: stored {0:1, 1:0}, and the user moves category 1 to tab 1; pair (1,0) no longer
	/// matches and that item is returned.
	/// </summary>
	MenuSubPushNotificationItem DeterminChangedTab() {
		var switches = MyUserData.Instance.pushSwitchSettings;
		foreach( var pair in switches ) {
			foreach( MenuSubPushNotificationItem item in _menuSubPushNotificationItems ) {
				if( (pair.Key == (int)item.category) && (pair.Value != item.tabController.CurrentTab ) ) {
					return item;
				}
			}
		}
		// Null means every tab still matches storage, and OnChangeTab then does nothing.
		Debug.LogError( "no changed tab found." );
		return null;
	}

	bool IsAllTabDisabled() {
		var switches = MyUserData.Instance.pushSwitchSettings;
		// A value of 1 is the second tab, labelled "_on" in Setup, so this is true when no
		// category is on, including when the dictionary is empty.
		return !switches.ContainsValue( 1 );
	}
}
