/*
 * Sends push notification events and settings to the backend and keeps MyUserData's copy of the
 * push switches in step. Settings fetches the switch table only while MyUserData holds none.
 * Switch, once the server accepts a change, writes the new value into that table and replaces the
 * local notification schedule with the one returned.
 */
using UnityEngine;

using Beltelio.Logic.Backend;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;

namespace Obtero.Service{
public class PushNotificationService : PushNotificationServiceGenerated
{
    // API 1. サービス起動時の通知を受けたことを送る
    public override void Open(int pushNotificationMessageType, int? reservedPushNotificationId, OnSuccessOpen onSuccess, OnFailure onFailure) {
        OpenRequest request = new OpenRequest();
        request.parameters.Add("push_notification_message_type", pushNotificationMessageType);
        // The reserved id is sent only when one is given.
        if (reservedPushNotificationId != null)
            request.parameters.Add("reserved_push_notification_id", reservedPushNotificationId.Value);
        
        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                onSuccess();
            } else {
                onFailure(metadata);
            }
        }));
    }
    
    // API 2. プッシュスイッチ設定情報を返却する
    public override void Settings(OnSuccessSettings onSuccess, OnFailure onFailure) {
        // Cached after the first success: later calls succeed immediately, without a request,
        // until pushSwitchSettings is null again.
        if (MyUserData.Instance.pushSwitchSettings == null)
        {
            SettingsRequest request = new SettingsRequest();

            ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
            {
                if (metadata.isSuccess) {
                    SettingsResponse content = metadata.backendResult.responseObject.GetContent<SettingsResponse>();
                    MyUserData.Instance.UpdatePushSwitchSettings(content.userPushNotificationSwitches);
                    onSuccess();
                } else {
                    onFailure(metadata);
                }
            }));
        }
        else
        {
            onSuccess();
        }
    }
    
    // API 3. プッシュスイッチを切り替える
    public override void Switch(int category, int isEnable, OnSuccessSwitch onSuccess, OnFailure onFailure) {
        SwitchRequest request = new SwitchRequest();
        request.parameters.Add("category", category);
        // isEnable is passed as an int and stored unchanged in the local table.
        request.parameters.Add("is_enable", isEnable);

        ApplicationLogic.Instance.Execute(request, new OnLoadComplete((metadata) =>
        {
            if (metadata.isSuccess) {
                // Writes into the table loaded by Settings, so Settings must have succeeded before
                // a switch completes.
                MyUserData.Instance.pushSwitchSettings[category] = isEnable;

                SwitchResponse content = metadata.backendResult.responseObject.GetContent<SwitchResponse>();
                // The server's schedule replaces the local list outright.
                MyUserData.Instance.localNotifications = content.localPushSchedule;
                onSuccess();
            } else {
                onFailure(metadata);
            }
        }));
    }
}

}
