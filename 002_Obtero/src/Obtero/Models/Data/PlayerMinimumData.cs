/*
 * The base player record read from JSON: id, weather attribute, owner, avatar, names and stamina
 * values, plus accessors that resolve the avatar through MasterDataManager.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerMinimumData : AbstractEntity, IdentifiableLongEntity, WeatherAttributeEntity {
        [JsonProperty("id")]
        public virtual long id {
            get {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }
        private long _id;


        [JsonProperty("weather_attribute")]
        public virtual Const.WeatherAttribute weatherAttribute {
            get {
                return _weatherAttribute;
            }
            set
            {
                this._weatherAttribute = value;
            }
        }
        private Const.WeatherAttribute _weatherAttribute;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("avatar_id")]
        public int avatarId;

        [JsonProperty("syllable")]
        public string syllable;

        [JsonProperty("name")]
        public string name;

        [JsonProperty("max_stamina")]
        public int maxStamina;

        [JsonProperty("stamina")]
        public int stamina;

        [JsonProperty("max_scale")]
        public int maxScale;

        public PlayerMinimumData()
        {
        }

        private AvatarData _avatar;

        /// <summary>
        /// Fetched once by avatarId and cached; a null result is not cached, and a later avatarId
        /// change does not refresh an already cached avatar.
        /// </summary>
        [JsonIgnore]
        public AvatarData avatar
        {
            get
            {
                if (this._avatar == null)
                {
                    this._avatar = MasterDataManager.GetAvatar(this.avatarId);
                }
                return this._avatar;
            }
        }

        /// <summary>
        /// Not cached: each read looks the avatar up again and dereferences it, so master data must
        /// hold an avatar for avatarId.
        /// </summary>
        [JsonIgnore]
        public int growthType
        {
            get
            {
                return MasterDataManager.GetAvatar(this.avatarId).avatarRankGrowthType;
            }
        }

        /// <summary>
        /// Both directions pass through Weather.GetFeatureSwitchAppliedValue, while
        /// weatherAttribute reads and writes the field raw, so the two can return different values
        /// for the same stored field.
        /// </summary>
        public Const.WeatherAttribute playerWeatherAttribute
        {
            get
            {
                return Weather.GetFeatureSwitchAppliedValue(_weatherAttribute);
            }
            set
            {
                _weatherAttribute = Weather.GetFeatureSwitchAppliedValue(value);
            }
        }

    }
}
