/*
 * Holds a user's owned stock of one utility item as read from JSON, and looks up the item's master
 * definition through MasterDataManager using cutieUtilityItemId. Name, explanations and sale price
 * are passed through to that master record. masterId and canSellAmount expose the item id and held
 * count through the UserItemBase members. Merge copies the shared base fields from another item
 * record.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserCutieUtilityItemData : UserItemBase, IdentifiableLongEntity, DateModifiedAuditEntity, CutieItemEntity
	{
		[JsonProperty("cutie_utility_item_id")]
		public int cutieUtilityItemId;
		/// <summary>
		/// 所持個数
		/// </summary>
		[JsonProperty("having_amount")]
		public int havingAmount;

		public UserCutieUtilityItemData() { }

		/// <summary>
		/// Copies only the base-class fields, so cutieUtilityItemId and havingAmount keep their
		/// current values and must be set separately.
		/// </summary>
		public virtual void Merge(UserItemBase data) {
			id = data.id;
			createdAt = data.createdAt;
			updatedAt = data.updatedAt;
			userId = data.userId;
			isEquipped = data.isEquipped;
		}

		[JsonIgnore]
		public override int masterId {
			get {
				return cutieUtilityItemId;
			}
		}

		private CutieUtilityItemData _master;

		/// <summary>
		/// マスターデーター取得
		/// </summary>
		[JsonIgnore]
		public override ItemBase masterData {
			get {
				return master;
			}
		}

		[JsonIgnore]
		public CutieUtilityItemData master {
			get {
				// The lookup result is kept after the first access; changing cutieUtilityItemId
				// later does not refresh it, and a null result is looked up again on the next
				// access.
				if ( _master == null ) {
					_master = MasterDataManager.GetCutieUtilityItemData( this.GetItemId() );
				}
				return _master;
			}
		}

		[JsonIgnore]
		public override int canSellAmount {
			get {
				// Every held unit counts as sellable; isEquipped is not taken into account here.
				return havingAmount;
			}
		}

		public int GetItemId() {
			return cutieUtilityItemId;
		}

		public string GetName() {
			return master.GetName();
		}

		public string GetShortExplanation() {
			return master.GetShortExplanation();
		}

		public string GetExplanation() {
			return master.GetExplanation();
		}

		/// <summary>
		/// 売却価格
		/// </summary>
		/// <returns></returns>
		public override int GetSaleCoin() {
			return master.GetSaleCoin();
		}
		
		public override DateTime GetSortDate() {
			return createdAt;
		}
	}
}
