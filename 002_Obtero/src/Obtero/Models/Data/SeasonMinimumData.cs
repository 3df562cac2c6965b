/*
 * Identifies a season by ID and an optional display number.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	[Serializable]
	public class SeasonMinimumData :
		AbstractEntity,
		IdentifiableEntity
	{

		/// <summary>
		/// ID
		/// </summary>
		private int _id;
		[JsonProperty("id")]
		public virtual int id {
			get { return _id;	}
			set { _id = value;	}
		}


		/// <summary>
		/// シーズンの番号
		/// </summary>
		[JsonProperty("number")]
		public int? number;

		public SeasonMinimumData() {}

		/// <summary>
		/// Returns number when the JSON supplied one, else falls back to id; for example, id 12
		/// with no number gives 12.
		/// </summary>
		public int GetSeasonNumber() {
			return ( number != null ? number.Value : id );
		}
	}


}
