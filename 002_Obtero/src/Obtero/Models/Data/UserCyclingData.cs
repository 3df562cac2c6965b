/*
 * Holds the server's record of a user's cycling session: the cutie, a token, terrain lists and an
 * integer status. gameStatus reads and writes that integer as the GameStatus enum, where the
 * declaration order Enter, PrepareStart, Start, Complete corresponds to 0 through 3.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserCyclingData : AbstractEntity
    {
        public enum GameStatus
        {
            Enter,          // ランドマーク選択、ボタン入力前
            PrepareStart,   // ボタン入力後
            Start,          // スタート認識後。
            Complete,       // 完走後。
        }

        [JsonProperty("user_id")]
        public long userId;
        [JsonProperty("cutie_id")]
        public int cutieId;
        [JsonProperty("token")]
        public string token;
        [JsonProperty("status")]
        public int status;
        [JsonProperty("cycling_terrains")]
        public List<CyclingTerrainNormalData> cyclingTerrains;
        [JsonProperty("amulet_terrains")]
        public List<CyclingTerrainNormalData> amuletTerrains;

        /// <summary>
        /// ゲーム状態
        /// </summary>
        [JsonIgnore]
        public UserCyclingData.GameStatus gameStatus {
            // The cast does not check the value, so a status outside 0 to 3 gives an unnamed enum
            // value.
            get { return ( UserCyclingData.GameStatus )status; }
            set { status = ( int )value; }
        }
    }
}
