using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント特訓解放時説明マスタ</summary>
    [Serializable]
    public class EventPracticeUnlockExplanationLargeData : AbstractEntity
    {
        /// <summary>イベント特訓ID</summary>
        [JsonProperty("practice_id")]
        public int practiceId;

        /// <summary>説明文</summary>
        [JsonProperty("explanation")]
        public string explanation;
    }
}
