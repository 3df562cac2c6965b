/*
 * Holds the id of a finished game and its result status, read from JSON as a raw int.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
     
    [Serializable]
    public class CurrentGameResultData : AbstractEntity, IdentifiableLongEntity
    {
        public enum ResultStatus
        {
            Win = 1,
            Lose = 2,
            Draw = 3,
        }

        private long _id;

        [JsonProperty("id")]
        public virtual long id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("result_status")]
        public int resultStatus;

        /// <summary>
        /// Casts the stored int with no range check: 2 gives Lose, while 0 or 4 give unnamed
        /// ResultStatus values instead of an error.
        /// </summary>
        public ResultStatus GetResultStatus()
        {
            return (ResultStatus)this.resultStatus;
        }


    }
}
