/*
 * Reports to the server that the app was opened from a push notification, both at Awake and when
 * the app returns from the background. The notification source read from NotificationOpenHelper
 * picks a local or a remote coroutine. Each coroutine waits until the user session exists, parses
 * the stored ids, and sends an open call only when they are valid integers, ignoring the response.
 */
using System.Collections;

using Obtero.Models.Data;
using Obtero.Service;

using UnityEngine;

public class NotificationOpenChecker : MonoBehaviour {
    void Awake() {
        Debug.Log("======Script Awake======");

        switch (NotificationOpenHelper.applicationIsStartedFromNotification)
        {
            case NotificationOpenHelper.OpenFrom.LOCAL:
                StartCoroutine(CoSendLocalOpen());
                break;
            case NotificationOpenHelper.OpenFrom.REMOTE:
                StartCoroutine(CoSendRemoteOpen());
                break;
            default:
                Debug.Log("From Nothing");
                break;
        }
    }

    /// <summary>
    /// Only resumes act, so a pause with true does nothing, and the same source value is read again
    /// on every resume.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (!pause)
        {
            Debug.Log("======Back from Background======");

            switch (NotificationOpenHelper.applicationIsStartedFromNotification)
            {
                case NotificationOpenHelper.OpenFrom.LOCAL:
                    StartCoroutine(CoSendLocalOpen());
                    break;
                case NotificationOpenHelper.OpenFrom.REMOTE:
                    StartCoroutine(CoSendRemoteOpen());
                    break;
                default:
                    Debug.Log("From Nothing");
                    break;
            }
        }
    }

    private IEnumerator CoSendLocalOpen() {
        Debug.Log("From LocalNotification");

        // The id is read before the wait loop, so the value present when the coroutine starts is
        // the one sent.
        string typeId = NotificationOpenHelper.notificationTypeId;

        Debug.Log("From LocalNotification");
        Debug.Log("Push Type: " + typeId);

        // Polls once per frame until the session is filled, so the open call never goes out with
        // an empty session.
        while (string.IsNullOrEmpty(MyUserData.Instance.session)) {
            yield return null;
        }

        int typeIdToSend = ParseOrDefault(typeId, -1);

        if (typeIdToSend != -1) {
            PushNotificationServiceGenerated.New().Open(
                typeIdToSend,
                null,
                () => { return; },
                (Metadata metadata) => { return; }
            );
        }
    }

    private IEnumerator CoSendRemoteOpen() {
        Debug.Log("From RemoteNotification");

        string typeId = NotificationOpenHelper.notificationTypeId;
        string reservedId = NotificationOpenHelper.notificationReservedId;

        Debug.Log("Push Type: " + typeId);
        Debug.Log("Result Id: " + reservedId);

        while (string.IsNullOrEmpty(MyUserData.Instance.session)) {
            yield return null;
        }

        // An empty reserved id sends the type id alone with null; otherwise both ids must parse,
        // or nothing is sent.
        if (string.IsNullOrEmpty(reservedId)) {
            int typeIdToSendOnly = ParseOrDefault(typeId, -1);

            if (typeIdToSendOnly != -1) {
                PushNotificationServiceGenerated.New().Open(
                    typeIdToSendOnly,
                    null,
                    () => { return; },
                    (Metadata metadata) => { return; }
                );
            }
        } else {
            int typeIdToSend = ParseOrDefault(typeId, -1);
            int reservedIdToSend = ParseOrDefault(reservedId, -1);

            if (typeIdToSend != -1 && reservedIdToSend != -1) {
                PushNotificationServiceGenerated.New().Open(
                     typeIdToSend,
                     reservedIdToSend,
                     () => { return; },
                     (Metadata metadata) => { return; }
                );
            }
        }
    }

    /// <summary>
    /// -1 marks a failed parse: "12" gives 12, while null, "" or "1a" give -1, and a literal "-1"
    /// is rejected the same way.
    /// </summary>
    private int ParseOrDefault(string input, int defaultValue) {
        int result;
        
        if(int.TryParse(input, out result) == false) {
            result = defaultValue;
        }

        return result;
    }
}
