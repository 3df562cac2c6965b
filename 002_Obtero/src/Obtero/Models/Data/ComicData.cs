/*
 * One comic entry with a title, an image number and an active period. Its id, startAt and endAt
 * back IdentifiableEntity and TermEntity, and both times are parsed with DateTimeConverter.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class ComicData : AbstractEntity, IdentifiableEntity, TermEntity {
		int _id;
		System.DateTime _startAt;
		System.DateTime _endAt;
		[JsonProperty("title")]
		public string title;
		[JsonProperty("image_number")]
		public int imageNumber;

		public ComicData() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		[JsonProperty("start_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { this._startAt = value; }
		}
		[JsonProperty("end_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { this._endAt = value; }
		}
	}
}
