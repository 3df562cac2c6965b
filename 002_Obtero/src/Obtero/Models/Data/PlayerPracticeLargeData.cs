/*
 * Holds one player's state for one practice area, as read from JSON: the player and area IDs, the
 * area's status and when it became available. The id, practiceId, status and unlockedAt values are
 * virtual properties over private backing fields, while playerId is a plain public field.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// プレイヤー向け練習エリアデータ一覧
	/// </summary>
	[Serializable]
	public partial class PlayerPracticeLargeData : AbstractEntity
			, IdentifiableLongEntity
			, PracticeStatusEntity
	{
		private long _id;
		private int _practiceId;
		private PracticeStatusExt.Status _status;
		/// <summary>
		/// Stays null when the JSON has no unlock time, and the DateTimeConverter on the property
		/// does the parsing when a value is present.
		/// </summary>
		private Nullable<DateTime> _unlockedAt;

		/// <summary>
		/// プレイヤーID
		/// </summary>
		[JsonProperty("player_id")]
		public long playerId;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 練習エリアID
		/// </summary>
		[JsonProperty("practice_id")]
		public virtual int practiceId
		{
			get { return _practiceId; }
			set { _practiceId = value; }
		}

		/// <summary>
		/// 練習エリアステータス
		/// </summary>
		[JsonProperty("status")]
		public virtual PracticeStatusExt.Status status
		{
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// 練習エリアから可能になった日時
		/// </summary>
		[JsonProperty("unlocked_at")]
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		public virtual Nullable<DateTime> unlockedAt
		{
			get { return _unlockedAt; }
			set { _unlockedAt = value; }
		}
	}
}
