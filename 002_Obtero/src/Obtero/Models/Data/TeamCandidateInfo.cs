/*
 * Describes one team candidate from JSON: names, a block id, a prefecture code and optional
 * identifiers of the team record and team name currently in use.
 */
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamCandidateInfo : AbstractEntity
    {
        /// <summary>名前</summary>
        [JsonProperty("name")    ] public string    name;
        /// <summary>野球場ID</summary>
        [JsonProperty("block_id")    ] public int    blockId;
        /// <summary>都道府県</summary>
        [JsonProperty("prefecture")    ] public int    prefecture;
        /// <summary>略称</summary>
        [JsonProperty("short_name")    ] public string    shortName;
        /// <summary>Teamテーブルの現在使用しているID</summary>
        [JsonProperty("team_id") ] public int?    teamId;
        /// <summary>チーム名ID</summary>
        [JsonProperty("team_name_id") ] public int?    teamNameId;
        /// <summary>
        /// Like teamId and teamNameId it is nullable, so a missing or null key leaves null rather
        /// than zero.
        /// </summary>
        [JsonProperty("team_name_num") ] public long?    teamNameNum;
    }
}
