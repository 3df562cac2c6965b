/*
 * At Start, sets up push notifications with their icon and shows each received message in-app
 * unless the application manager reports the app paused.
 */
using Beltelio;

using UnityEngine;

public class NotificationReceiveChecker : MonoBehaviour {
    void Start() {
        PushNotification.Initialize();

        //プッシュ通知のIconSet
        PushNotification.SetNotificationIcon("notification_icon");

        //プッシュ通知のコールバックsubscribe
        PushNotification.AddOnMessageListener( (message) => {
            if (!Singleton<ApplicationManager>.Instance.appliationIsPause) {
                Singleton<NotificationManager>.Instance.ShowNotification(message, null);
            }
        });
    }
}
