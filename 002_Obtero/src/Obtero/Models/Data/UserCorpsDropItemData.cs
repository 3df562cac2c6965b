/*
 * Holds one item a user got from a corps enemy: the event, enemy, grade, level and sequence
 * number, plus the product given with its amount and parameters. IsRare checks the grade, and
 * GetEnemyName looks up the enemy in MasterDataManager to build a display title.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;
using Beltelio.Util;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCorpsDropItemData : AbstractEntity,
      IdentifiableLongEntity, DateModifiedAuditEntity, ProductEntity {
    /// <summary>
    /// Only Rare (2) counts as rare; Normal and a missing grade (0) do not.
    /// </summary>
    public enum GradeType {
      Normal                = 1,
      Rare                  = 2,
    }

    [JsonProperty("event_id")]
    public int eventId;
    [JsonProperty("user_id")]
    public long userId;
    [JsonProperty("corps_enemy_id")]
    public int corpsEnemyId;
    [JsonProperty("team_corps_raid_enemy_id")]
    public long teamCorpsRaidEnemyId;
    [JsonProperty("participant_type")]
    public int participantType;
    [JsonProperty("grade")]
    public GradeType grade;
    [JsonProperty("enemy_level")]
    public int enemyLevel;
    [JsonProperty("seq_number")]
    public int seqNumber;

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
    private Const.ProductType _productType;
    [JsonProperty("product_type")]
    public virtual Const.ProductType productType {
      get { return _productType; }
      set { _productType = value; }
    }

    private int _productNumber;
    [JsonProperty("product_number")]
    public virtual int productNumber {
      get { return _productNumber; }
      set { _productNumber = value; }
    }

    private int _amount;
    [JsonProperty("amount")]
    public virtual int amount {
      get { return _amount; }
      set { _amount = value; }
    }

    private ProductParameters _productParameters;
    [JsonProperty("product_parameters")]
    public virtual ProductParameters productParameters {
      get { return _productParameters; }
      set { _productParameters = value; }
    }

    public bool IsRare() {
      return grade == GradeType.Rare;
    }

    // 敵の名前を取得する。
    public string GetEnemyName() {
      // The lookup uses corpsEnemyId, not teamCorpsRaidEnemyId.
      CorpsEnemyData data = MasterDataManager.GetCorpsEnemy(this.corpsEnemyId);

      string title = string.Empty;
      // When no enemy data is found, the method returns an empty string.
      if (data != null) {
        // A boss gets the 首領 prefix and any other type gets none, so a boss named A gives 首領「A」
        // and a non-boss gives 「A」. A null name still yields the brackets, because string
        // concatenation treats null as empty.
        title = (data.type == CorpsEnemyData.Type.Boss) ? "首領" :
            string.Empty;
        title = title + "「" + data.name + "」";
      }

      return title;
    }
  }
}
