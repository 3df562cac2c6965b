/*
 * Compact batting record read from JSON. It holds counts for appearance, hitTotal, ribby, walk,
 * homerun and strikeout, plus an integer lastResult. All fields are plain ints, so a key missing
 * from the JSON leaves 0.
 */
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class GameBattingScoreMinimumData : AbstractEntity
    {
        // 出場数
        [JsonProperty("appearance")]
        public int appearance;

        // 安打
        [JsonProperty("hit_total")]
        public int hitTotal;

        // 打点
        [JsonProperty("ribby")]
        public int ribby;

        // 四球
        [JsonProperty("walk")]
        public int walk;

        // ホームラン
        [JsonProperty("homerun")]
        public int homerun;

        // 三振
        [JsonProperty("strikeout")]
        public int strikeout;

        // 前回結果
        [JsonProperty("last_result")]
        public int lastResult;

        #region コンストラクタ
        public GameBattingScoreMinimumData()
        {
        }
        #endregion
    }
}
