/*
 * Represents a user's stock of one cutie cure item. It ties the user record in UserItemBase to the
 * item's master data, which it fetches from MasterDataManager once and then reuses for the name,
 * explanations and sale coin.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCutieCureItemData : UserItemBase, IdentifiableLongEntity,
      DateModifiedAuditEntity, CutieItemEntity {

    [JsonProperty("cutie_cure_item_id")]
    public int cutieCureItemId;

    [JsonProperty("having_amount")]
    public int havingAmount;

    private CutieCureItemData _master;

    /// <summary>
    /// Copies only the base record fields; cutieCureItemId, havingAmount and the cached master are
    /// left as they are.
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
      get { return cutieCureItemId; }
    }

    [JsonIgnore]
    public override ItemBase masterData {
      get { return master; }
    }

    [JsonIgnore]
    public CutieCureItemData master {
      get {
        // Once a master is found it is cached and not fetched again, even if cutieCureItemId
        // changes later. A null result is looked up again on the next read, and the Get methods
        // below throw on that null.
        if (_master == null) {
          _master = MasterDataManager.GetCutieCureItemData(GetItemId());
        }
        return _master;
      }
    }

    [JsonIgnore]
    public override int canSellAmount {
      get { return havingAmount; }
    }

    public int GetItemId() {
      return cutieCureItemId;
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

    public override int GetSaleCoin() {
      return master.GetSaleCoin();
    }

    public override DateTime GetSortDate() {
      return this.createdAt;
    }
  }

}
