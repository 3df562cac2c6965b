/*
 * Maps a minigame type and a difficulty level to a list of throw types, keyed by an int id.
 * Newtonsoft fills the enum list from the JSON array under throw_type.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;
using System.Collections.Generic;



namespace Obtero.Models.Data
{
    [Serializable]
    public class MinigameDifficultyData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("minigame_type")]
        public Const.MinigameType minigameType;

        [JsonProperty("difficulty_type")]
        public int difficultyType;

        [JsonProperty("throw_type")]
        public List<Const.ThrowType> throwType;


        #region 互換用

        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
