/*
 * Holds the full user profile from JSON on top of UserMinimumData: team id, coin, gold, medal and
 * gacha counters, physical values, purchase consent, player limit, inviter code and audit
 * timestamps. Merge takes the minimum-data fields from another object. GetProfileUrl builds a
 * profile link from Config.LAUNCH_URL and userCode.
 */
#pragma warning disable 0414
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserLargeData : UserMinimumData,
		UserLargeDataEntity, DateModifiedAuditEntity
	{
		#region プロパティ
		[JsonProperty("team_id")]
		public int teamId;

		[JsonProperty("max_physical")]
		public int maxPhysical;

		[JsonProperty("coin")]
		public int coin;

		[JsonProperty("gacha_point")]
		public int gachaPoint;

		[JsonProperty("gold")]
		public int gold;

		[JsonProperty("medal")]
		public int medal;

		[JsonProperty("gacha_voucher")]
		public int gachaVoucher;

		[JsonProperty("physical_updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime physicalUpdatedAt;

		[JsonProperty("physical_recovery_speed")]
		public int physicalRecoverySpeed;

		[JsonProperty("is_agreed_purchase")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isAgreedPurchase;

		/// <summary>
		/// 編成できるプレイヤー数
		/// </summary>
		[JsonProperty("max_player_amount")]
		public int maxPlayerAmount;

		[JsonProperty("inviter_code")]
		public string inviterCode;

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  UserLargeData()
			: base()
		{
		}

		#region DateModifiedAuditEntity
		DateTime _createdAt;
		DateTime _updatedAt;

		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt
		{
			get {
				return _createdAt; 	 		
			} 
			set {
				_createdAt = value; 			
			} 
		}

		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt
		{
			get {
				return _updatedAt; 	 		
			} 
			set {
				_updatedAt = value; 			
			} 
		}
		#endregion DateModifiedAuditEntity

		#region 値の引き継ぎ
		/// <summary>
		/// 値の引き継ぎ
		/// </summary>
		/// <param name="data">引き継ぎ元</param>
		public virtual void Merge(UserMinimumData data)
		{
			// Copies only these six UserMinimumData fields; everything declared in this class
			// keeps its current value.
			this.id = data.id;
			this.name = data.name;
			this.playerId = data.playerId;
			this.lastAccessedAt = data.lastAccessedAt;
			this.userCode = data.userCode;
			this.userCutieId = data.userCutieId;
		}
		#endregion

		#region interface UserLargeDataEntity
		/// <summary>
		/// Plain auto-property implementing UserLargeDataEntity; unlike the fields above, it
		/// carries no JsonProperty attribute.
		/// </summary>
		public virtual int physical {get;set;}
		#endregion

		/// <summary>
		/// プロフィール画面への拡張URL（二次元コード用）を作成して返す
		/// </summary>
		public string GetProfileUrl()
		{
			// userCode is appended unchanged, so code ABC gives LAUNCH_URL followed by
			// ?t=profile&v=ABC.
			return Config.LAUNCH_URL + "?t=profile&v=" + this.userCode;
		}
	}
}
