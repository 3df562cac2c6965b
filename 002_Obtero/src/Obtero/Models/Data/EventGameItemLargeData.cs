/*
 * Maps an event item row. Its effect attributes are left as raw JSON in an object field and are
 * only given a type on demand through GetEffect. The nullable fields stay null when the JSON omits
 * or nulls them.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントアイテムマスタ</summary>
    [Serializable]
    public class EventGameItemLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>イベントアイテムID</summary>
        [JsonProperty("game_item_id")]
        public int gameItemId;

        /// <summary>効果属性</summary>
        [JsonProperty("effect")]
        public object effect;

        /// <summary>気力ゲージスキル名称</summary>
        [JsonProperty("charge_point_skill_name")]
        public string chargePointSkillName;

        /// <summary>発動アニメーションタイプ</summary>
        [JsonProperty("charge_point_animation_type")]
        public AnimationType chargePointAnimationType;

        /// <summary>追加ボーナスポイントフラグ</summary>
        [JsonProperty("additional_bonus_point")]
        public int? additionalBonusPoint;

        /// <summary>獲得ラウンド数クリティカル確率</summary>
        [JsonProperty("critical_ratio")]
        public float? criticalRatio;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     発動アニメーションタイプ
///     Via EventGameItemLargeData.chargePointAnimationType
/// </summary>
public enum AnimationType {
    /// <summary>
    /// None is 0, and it is what an absent charge_point_animation_type leaves in the field.
    /// </summary>
    None    = 0,
    Gray    = 1,
    Blue    = 2,
    Red     = 3,

}
#endregion
#region extend

/// <summary>
/// Turns effect back into JSON text with ToString and deserializes that text as T, for example
/// EventGameItemRatioAttrsData. It parses again on every call.
/// </summary>
public T GetEffect<T>() where T : EventGameItemAttrsBase {
    try {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(effect.ToString());
    }
    catch {}
    // Any failure is swallowed and gives null, including a null effect throwing inside the try or
    // text that does not fit T. Callers must check for null.
    return null;
}

#endregion
    }
}
