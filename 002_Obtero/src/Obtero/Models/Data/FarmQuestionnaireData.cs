/*
 * Master-data row for one question of a farm questionnaire, tied to a league by leagueId; its
 * choices are the choice rows whose questionnaireId equals this id, and questions are ordered by
 * sortOrder starting at 1.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>ファームのアンケートの質問のマスタ</summary>
    [Serializable]
    public class FarmQuestionnaireData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        /// <summary>リーグID</summary>
        [JsonProperty("league_id")]
        public int leagueId;

        /// <summary>質問文</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>表示順（1 から）</summary>
        [JsonProperty("sort_order")]
        public int sortOrder;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
