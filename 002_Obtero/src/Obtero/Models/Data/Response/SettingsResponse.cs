/*
 * Holds the list of push notification switch entries, which is null when its key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class SettingsResponse : AbstractEntity
    {
		[JsonProperty("user_push_notification_switches")]
        public List<UserPushNotificationSwitchDetailData> userPushNotificationSwitches;

		#region Transient

		#endregion
    }
    
}
