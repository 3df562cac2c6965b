/*
 * Queues remote notification messages and shows them one at a time on a single Notification
 * banner. Each message is JSON parsed into a body and a numeric type id, which picks the icon;
 * empty bodies never show. A permanent finish handler, registered in Init, removes the current
 * message's callback and then shows the next queued message or hides the banner.
 */
using Beltelio;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class NotificationManager : Singleton<NotificationManager>
{
    public class RemoteNotificationData
    {
        [JsonProperty("message")]
        private string message;

        [JsonProperty("badge")]
        private string badge;

        [JsonProperty("push_notification_message_type")]
        private string notificationTypeId;

        [JsonProperty("sound")]
        private string sound;

        public string GetBody()
        {
            string body = string.Empty;

            body = this.message;

            return body;
        }

        public int GetNotificationTypeId()
        {
            int notificationTypeId = 0;
            string typeIdText = string.Empty;

            typeIdText = this.notificationTypeId;

            // A missing or non-numeric type leaves 0, which falls to the default icon.
            int.TryParse(typeIdText, out notificationTypeId);

            return notificationTypeId;
        }
    }

    [SerializeField]
    Notification notification;
    
    NotificationParam currentEntryParam;
    Queue<NotificationParam> queue = new Queue<NotificationParam>();

    public override void Init()
    {
        base.Init();

        // Delegates run in the order added, so this handler runs before the message's own
        // callback; removing that callback here still lets it run this time, because Dismiss
        // invokes the list as it was, and it runs after the next message has already been set up.
        notification.Setup(null, null, string.Empty, () =>
                                                          {
                                                              notification.UnregisterCallback(this.currentEntryParam.callback);
                                                              
                                                              if (this.queue.Count > 0)
                                                              {
                                                                  ShowNotificationInternal(this.queue.Dequeue());
                                                              }
                                                              else
                                                              {
                                                                  // With nothing queued the banner object is
                                                                  // deactivated until the next show reactivates it.
                                                                  notification.gameObject.SetActive(false);
                                                              }
                                                          });
    }

    public void ShowNotification(string message, Notification.OnDisplayFinished callback = null)
    {
        NotificationParam param = CreateParameter(message, callback);

        // Unparseable or empty messages skip the queue and run their callback at once, so callers
        // still hear back.
        if (string.IsNullOrEmpty(param.body))
        {
            if (param.callback != null)
                param.callback();

            return;
        }

        // Shows immediately only when the banner is idle and nothing waits, keeping first-in
        // first-out order; otherwise the message waits for the finish handler.
        if (!notification.isShowing && queue.Count == 0)
        {
            ShowNotificationInternal(param);

        }
        else
        {
            this.queue.Enqueue(param);
        }
    }

    void ShowNotificationInternal(NotificationParam param)
    {
        this.currentEntryParam = param;

        string iconName = string.Empty;

        // Type ids 1001 and 1101 use one icon, 7001, 7002, 7101 and 7102 another, and all other
        // ids, including 0, a third.
        switch (param.notificationTypeId)
        {
            case 1001:
            case 1101:
                {
                    iconName = "push_icon_1";
                    break;
                }
            case 7001:
            case 7002:
            case 7101:
            case 7102:
                {
                    iconName = "push_icon_2";
                    break;
                }
            default:
                {
                    iconName = "push_icon_3";
                    break;
                }
        }

        // CreateParameter always leaves the title empty, so the banner shows only the body.
        notification.Setup(param.title, param.body, iconName, param.callback);
        notification.gameObject.SetActive(true);
        notification.StartMovingNotification();
    }

    public void ClearCurrent()
    {
        notification.DismissWithMoving();
    }

    public void ClearAllNotifications()
    {
        // Queued callbacks run before the queue is cleared, then the current banner slides out and
        // fires its own callback.
        foreach (NotificationParam param in queue)
        {
            if (param.callback != null)
                param.callback();
        }

        queue.Clear();
        notification.DismissWithMoving();
    }

    class NotificationParam
    {
        public string title;
        public string body;
        public int notificationTypeId;
        public SeId seid;
        public Notification.OnDisplayFinished callback;

        public NotificationParam(string title, string body, int notificationTypeId, SeId seid, Notification.OnDisplayFinished callback)
        {
            this.title = title;
            this.body = body;
            this.notificationTypeId = notificationTypeId;
            this.seid = seid;
            this.callback = callback;
        }
    }

    NotificationParam CreateParameter(string stringJson, Notification.OnDisplayFinished callback)
    {
        string body = string.Empty;
        int notificationTypeId = 0;

        try
        {
            RemoteNotificationData json = JsonConvert.DeserializeObject<RemoteNotificationData>(stringJson);

            body = json.GetBody();
            notificationTypeId = json.GetNotificationTypeId();
        }
        catch
        {
            // On a parse failure the body stays empty, so ShowNotification drops the message and
            // only runs the callback.
            Debug.LogError("Failed to parse json message. json = " + stringJson);
        }

        return new NotificationParam(string.Empty, body, notificationTypeId, SeId.OK, callback);
    }

}
