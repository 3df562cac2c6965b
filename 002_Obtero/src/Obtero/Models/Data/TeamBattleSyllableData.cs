/*
 * Maps one syllable string and its integer id from the JSON keys id and syllable.
 */
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamBattleSyllableData : AbstractEntity , IdentifiableEntity
    {
		
		/// <summary>
		/// The id lives in a private field read and written only through the virtual id property.
		/// </summary>
		private int
			_id;

		/// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")     ]
public virtual int id
        {
            get { return this._id; }
			set { this._id = value; }
        }
		
        /// <summary>音素文字列</summary>
        [JsonProperty("syllable")         ] public string    syllable;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamBattleSyllableData() {}
        
    }
}
