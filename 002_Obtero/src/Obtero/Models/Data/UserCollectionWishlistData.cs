/*
 * Models a wishlist entry at three levels. The minimum form holds ids and the requested and
 * remaining amounts; the large form adds audit times, a deleted flag and an expiry time; the
 * detail form adds the player and team. Each larger form has a Merge that copies the smaller
 * form's fields into itself and leaves its own extra fields untouched.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCollectionWishlistMinimumData : AbstractEntity, IdentifiableLongEntity {
    private long _id;
    [JsonProperty("id")]
    public virtual long id {
      get { return _id; }
      set { _id = value; }
    }

    [JsonProperty("user_id")]
    public long userId;

    [JsonProperty("item_id")]
    public int itemId;

    /// <summary>
    /// requestAmount and restAmount are nullable, so a null from the JSON is kept as null rather
    /// than 0.
    /// </summary>
    [JsonProperty("request_amount")]
    public int? requestAmount;

    [JsonProperty("rest_amount")]
    public int? restAmount;
  }

  [Serializable]
  public class UserCollectionWishlistLargeData : UserCollectionWishlistMinimumData, DateModifiedAuditEntity {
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

    [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
    [JsonProperty("is_deleted")]
    public bool isDeleted;

    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("expired_at")]
    public DateTime expiredAt;

    /// <summary>
    /// Copies the five minimum fields; the audit times, isDeleted and expiredAt keep their current
    /// values.
    /// </summary>
    public virtual void Merge(UserCollectionWishlistMinimumData data) {
      id = data.id;
      userId = data.userId;
      itemId = data.itemId;
      requestAmount = data.requestAmount;
      restAmount = data.restAmount;
    }
  }

  [Serializable]
  public class UserCollectionWishlistDetailData : UserCollectionWishlistLargeData {
    [JsonProperty("player")]
    public AppealPlayerData player;

    [JsonProperty("team")]
    public TeamMinimumData team;

    /// <summary>
    /// This is an overload, not an override, so the argument's static type decides which Merge
    /// runs. An argument typed as UserCollectionWishlistLargeData copies all nine fields here,
    /// while one typed as the minimum form uses the base Merge and copies five. player and team are
    /// never touched.
    /// </summary>
    public virtual void Merge(UserCollectionWishlistLargeData data) {
      id = data.id;
      userId = data.userId;
      itemId = data.itemId;
      requestAmount = data.requestAmount;
      restAmount = data.restAmount;
      createdAt = data.createdAt;
      updatedAt = data.updatedAt;
      isDeleted = data.isDeleted;
      expiredAt = data.expiredAt;
    }
  }
}
