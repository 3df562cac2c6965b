/*
 * Maps one push notification switch as a category number and an enable value, both plain ints.
 * PushCategory lists the known category numbers, 1 to 8 plus 99 for Others.
 */
using System;
using Beltelio.Util;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserPushNotificationSwitchDetailData : AbstractEntity
    {
        public enum PushCategory
        {
            Game = 1,
            Event = 2,
            HealthCharged = 3,
            TeamBand = 4,
            Cheer = 5,
            Friend = 6,
            Cutie = 7,
            TeamStrategyBoard = 8,
            Others = 99,
        }

        public UserPushNotificationSwitchDetailData()
        {
        }

        [JsonProperty("category")]
        public int category;

        [JsonProperty("is_enable")]
        public int isEnable;
    }
}
