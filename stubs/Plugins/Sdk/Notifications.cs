// Stand-in for the push and local notification plugins (a phone service that can't be had here): no push service on the phone, local notifications kept in the phone's list, the app never opened from a notification.
using System;
using System.Collections.Generic;
using AndroidDevice;

public static class PushNotification
{
	static readonly List<Action> onUpdateCheckFinished = new List<Action>();
	static readonly List<Action<string>> onMessage = new List<Action<string>>();

	/// <summary>The phone has no push service, so there is no device token.</summary>
	public static string deviceToken
	{
		get { return string.Empty; }
	}

	public static bool notificationEnabled { get; set; } = true;

	public static string notificationIcon { get; private set; }

	public static void Initialize()
	{
	}

	public static void SetNotificationIcon(string iconName)
	{
		notificationIcon = iconName;
	}

	/// <summary>Push messages never arrive; the listener is kept.</summary>
	public static void AddOnMessageListener(Action<string> listener)
	{
		if (listener != null)
		{
			onMessage.Add(listener);
		}
	}

	public static void AddOnUpdateCheckFinished(Action listener)
	{
		if (listener != null)
		{
			onUpdateCheckFinished.Add(listener);
		}
	}

	/// <summary>Nothing to update without a push service: the check finishes on a later frame.</summary>
	public static void CheckUpdate()
	{
		Phone.Later(() =>
		{
			var listeners = onUpdateCheckFinished.ToArray();
			onUpdateCheckFinished.Clear();
			foreach (var listener in listeners)
			{
				listener();
			}
		});
	}
}

public static class LocalNotificationManager
{
	/// <summary>Schedules a notification in delaySeconds; the handle discards it.</summary>
	public static object ScheduleNotification(int delaySeconds, string title, string message, string typeId)
	{
		return Phone.ScheduleNotification(delaySeconds, title, message, typeId);
	}

	/// <summary>Discards one scheduled notification, or all of them when the handle is null.</summary>
	public static void DiscardScheduledNotification(object notification)
	{
		if (notification == null)
		{
			Phone.Notifications.Clear();
		}
		else
		{
			Phone.Notifications.Remove(notification as ScheduledNotification);
		}
	}

	/// <summary>Removes the notifications already delivered.</summary>
	public static void ClearAllReceivedNotifications()
	{
		Phone.Notifications.RemoveAll(n => n.FireAt <= DateTime.Now);
	}
}

public static class NotificationOpenHelper
{
	public enum OpenFrom
	{
		NONE,
		LOCAL,
		REMOTE,
	}

	public static OpenFrom applicationIsStartedFromNotification
	{
		get { return OpenFrom.NONE; }
	}

	public static string notificationTypeId
	{
		get { return null; }
	}

	public static string notificationReservedId
	{
		get { return null; }
	}
}
