/*
 * Master-data row for one answer choice of a farm questionnaire, tied to its question by
 * questionnaireId and ordered by sortOrder.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>ファームのアンケートの選択肢のマスタ</summary>
    [Serializable]
    public class FarmQuestionnaireChoiceData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>どちらの画面に出す選択肢か</summary>
        public enum ShowType
        {
            /// <summary>
            /// Both has the same effect as a null showType, while AppealOnly and AnswerOnly limit
            /// the choice to a single screen.
            /// </summary>
            Both = 1,
            AppealOnly = 2,
            AnswerOnly = 3,
        }

        /// <summary>
        /// Backing field behind the virtual id property; JSON fills it through the setter.
        /// </summary>
        private int _id;

        /// <summary>質問ID</summary>
        [JsonProperty("questionnaire_id")]
        public int questionnaireId;

        /// <summary>選択肢の文</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>表示先（null なら両方）</summary>
        [JsonProperty("show_type")]
        public ShowType? showType;

        /// <summary>表示順</summary>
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
