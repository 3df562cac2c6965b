// Stand-in for the phone (a device that can't be had here): state the Java-side and plugin stand-ins share, and the way their answers come back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidDevice
{
	public static class Phone
	{
		/// <summary>Text on the phone's clipboard.</summary>
		public static string Clipboard = string.Empty;

		/// <summary>Other apps installed on the phone (package names): none.</summary>
		public static readonly List<string> InstalledPackages = new List<string>();

		/// <summary>The URL the app was opened with, or null.</summary>
		public static string LaunchUrl;

		/// <summary>Local notifications the app has scheduled and not yet discarded.</summary>
		public static readonly List<ScheduledNotification> Notifications = new List<ScheduledNotification>();

		static int nextNotificationId = 1;

		public static bool IsInstalled(string packageName)
		{
			return packageName != null && InstalledPackages.Contains(packageName);
		}

		public static ScheduledNotification ScheduleNotification(int delaySeconds, string title, string message, string typeId)
		{
			var notification = new ScheduledNotification(nextNotificationId++, DateTime.Now.AddSeconds(delaySeconds), title, message, typeId);
			Notifications.Add(notification);
			return notification;
		}

		/// <summary>
		/// A native answer: a message to the named GameObject, delivered on the next frame.
		/// </summary>
		public static void Answer(string gameObjectName, string method, string message)
		{
			EngineHost.SendNativeMessage(gameObjectName, method, message);
		}

		const string ReceiverName = "_AndroidDeviceCallbacks";
		static readonly Dictionary<string, Action> pending = new Dictionary<string, Action>();
		static int nextCallbackId = 1;
		static NativeCallbackReceiver receiver;

		/// <summary>
		/// Runs a plugin's C# callback on a later frame, the way a native plugin's answer arrives.
		/// </summary>
		public static void Later(Action action)
		{
			if (action == null)
			{
				return;
			}
			if (receiver == null)
			{
				var go = new GameObject(ReceiverName);
				receiver = go.AddComponent<NativeCallbackReceiver>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			string id = (nextCallbackId++).ToString();
			pending[id] = action;
			Answer(ReceiverName, "OnNativeCallback", id);
		}

		internal static void Run(string id)
		{
			Action action;
			if (id != null && pending.TryGetValue(id, out action))
			{
				pending.Remove(id);
				action();
			}
		}
	}

	public class ScheduledNotification
	{
		public readonly int Id;
		public readonly DateTime FireAt;
		public readonly string Title;
		public readonly string Message;
		public readonly string TypeId;

		public ScheduledNotification(int id, DateTime fireAt, string title, string message, string typeId)
		{
			Id = id;
			FireAt = fireAt;
			Title = title;
			Message = message;
			TypeId = typeId;
		}

		public override string ToString()
		{
			return "notification " + Id + " at " + FireAt.ToString("yyyy-MM-dd HH:mm:ss") + ": " + Title + " / " + Message;
		}
	}

	/// <summary>
	/// Receives the phone's deferred answers to C# plugin calls.
	/// </summary>
	public class NativeCallbackReceiver : MonoBehaviour
	{
		public void OnNativeCallback(string id)
		{
			Phone.Run(id);
		}
	}
}
