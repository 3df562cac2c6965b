/*
 * Holds a user's cabinet: how many bats, gloves and spikes it contains, the capacity for each
 * kind, its name, league and free flag, and audit times. Two totals are computed from the per-kind
 * values.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCabinetData : AbstractEntity, IdentifiableLongEntity,
      DateModifiedAuditEntity {
    [JsonProperty("content_amount_bat")]
    public int contentAmountBat;
    [JsonProperty("content_amount_glove")]
    public int contentAmountGlove;
    [JsonProperty("content_amount_spike")]
    public int contentAmountSpike;

    [JsonProperty("capacity_bat")]
    public int capacityBat;
    [JsonProperty("capacity_glove")]
    public int capacityGlove;
    [JsonProperty("capacity_spike")]
    public int capacitySpike;

    [JsonProperty("name")]
    public string name;

    [JsonProperty("available_league_id")]
    public int availableLeagueId;

    /// <summary>
    /// isFree is an int with no BoolConverter, so the number from the JSON is kept as it is.
    /// </summary>
    [JsonProperty("is_free")]
    public int isFree;

    private long _id;
    [JsonProperty("id")]
    public virtual long id {
      get { return _id; }
      set { _id = value; }
    }

    private DateTime _createdAt;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("created_at")]
    public virtual DateTime createdAt {
      get { return _createdAt; }
      set { _createdAt = value; }
    }

    private DateTime _updatedAt;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("updated_at")]
    public virtual DateTime updatedAt {
      get { return _updatedAt; }
      set { _updatedAt = value; }
    }

    /// <summary>
    /// Sums the three stored counts on each read; with 3 bats, 2 gloves and 0 spikes it returns 5.
    /// </summary>
    public int totalItemAmount {
      get {
        return this.contentAmountBat + this.contentAmountGlove + this.contentAmountSpike;
      }
    }

    /// <summary>
    /// Sums the three capacities the same way, so 10 + 10 + 5 gives 25; both totals are plain int
    /// additions with no cap.
    /// </summary>
    public int cabinetCapacity {
      get {
        return this.capacityBat + this.capacityGlove + this.capacitySpike;
      }
    }
  }

}
