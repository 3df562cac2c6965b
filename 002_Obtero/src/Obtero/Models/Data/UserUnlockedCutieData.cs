/*
 * Records a cutie the user has unlocked and whether it is usable, and reaches the master CutieData
 * through cutieId.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class UserUnlockedCutieData : AbstractEntity, IdentifiableLongEntity {
		[JsonProperty("id")]
		public virtual long id { get; set; }

		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("cutie_id")]
		public int cutieId;

		[JsonProperty("is_usable")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isUsable;

		public CutieData master {
			get {
				return MasterDataManager.GetCutie(this.cutieId);
			}
		}

		/// <summary>
		/// 能力オリジナル値を獲得する
		/// </summary>
		/// <param name="abilityType">Ability type.</param>
		public int GetOriginalAbilityValue(Const.CutieAbilityType abilityType) {
			// The ability value comes from the master record fetched by MasterDataManager.GetCutie
			// on each call, not from per-user fields.
			return this.master.GetOriginalAbilityValue(abilityType);
		}
	}
}
