/*
 * JSON-mapped record of a team's event point total for one event and term, implementing
 * EventPointEntity alongside the id and audit interfaces. eventId, type, point and termNumber are
 * virtual properties over private fields, while teamId is a plain field.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamEventPointLargeData: AbstractEntity, IdentifiableLongEntity, EventPointEntity, DateModifiedAuditEntity {
		private long _id;
		[JsonProperty("id")]
		public virtual long id
		{
			get{ return this._id; }
			set{ this._id = value; }
		}
		
		private int _eventId;
		[JsonProperty("event_id")]
		public virtual int eventId
		{
			get{ return this._eventId; }
			set{ this._eventId = value; }
		}

		/// <summary>
		/// An int here, while the fever point record stores teamId as long.
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;
		
		/// <summary>
		/// Uses Const.EventPointType, not the PointType enum nested in the fever point record.
		/// </summary>
		private Const.EventPointType _type;
		[JsonProperty("type")]
		public virtual Const.EventPointType type
		{
			get{ return this._type; }
			set{ this._type = value; }
		}
		
		private long _point;
		[JsonProperty("point")]
		public virtual long point
		{
			get{ return this._point; }
			set{ this._point = value; }
		}
		
		/// <summary>
		/// Separates point totals of the same event and team by term.
		/// </summary>
		private int _termNumber;
		[JsonProperty("term_number")]
		public virtual int termNumber
		{
			get{ return this._termNumber; }
			set{ this._termNumber = value; }
		}
		
		private DateTime _createdAt;
		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get{ return this._createdAt; }
			set{ this._createdAt = value; }
		}
		
		private DateTime _updatedAt;
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get{ return this._updatedAt; }
			set{ this._updatedAt = value; }
		}
	}

}
