/*
 * Holds one game item stored in a user's cabinet, read from JSON with its stats, skills, sale
 * values and flags. The userGameItem property turns it into a UserGameItemLargeData. gameItemId,
 * experiencePoint, extensionSlot, recycleSaleCoin, saleCoin and isDeleted are virtual properties
 * over private fields; the rest are plain fields.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCabinetGameItemData : AbstractEntity {
    private int _gameItemId;
    [JsonProperty("game_item_id")]
    public virtual int gameItemId {
      get { return _gameItemId; }
      set { _gameItemId = value; }
    }

    private int _experiencePoint;
    [JsonProperty("experience_point")]
    public virtual int experiencePoint {
      get { return _experiencePoint; }
      set { _experiencePoint = value; }
    }

    private int _extensionSlot;
    [JsonProperty("extension_slot")]
    public virtual int extensionSlot {
      get { return _extensionSlot; }
      set { _extensionSlot = value; }
    }

    private int _recycleSaleCoin;
    [JsonProperty("recycle_sale_coin")]
    public virtual int recycleSaleCoin {
      get { return _recycleSaleCoin; }
      set { _recycleSaleCoin = value; }
    }

    private int _saleCoin;
    [JsonProperty("sale_coin")]
    public virtual int saleCoin {
      get { return _saleCoin; }
      set { _saleCoin = value; }
    }

    /// <summary>
    /// isDeleted goes through BoolConverter, as does isEquipped below.
    /// </summary>
    private bool _isDeleted;
    [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
    [JsonProperty("is_deleted")]
    public virtual bool isDeleted {
      get { return _isDeleted; }
      set { _isDeleted = value; }
    }

    [JsonProperty("id")]
    public long id;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("created_at")]
    public DateTime createdAt;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("updated_at")]
    public DateTime updatedAt;
    [JsonProperty("user_id")]
    public long userId;
    [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
    [JsonProperty("is_equipped")]
    public bool isEquipped;
    [JsonProperty("power")]
    public int power;
    [JsonProperty("meet")]
    public int meet;
    [JsonProperty("fielding")]
    public int fielding;
    [JsonProperty("run")]
    public int run;
    [JsonProperty("velocity")]
    public int velocity;
    [JsonProperty("control")]
    public int control;
    [JsonProperty("breaking_ball")]
    public int breakingBall;
    /// <summary>
    /// The two skill ids and typeImageNumber are nullable, and a null stays null in the converted
    /// item.
    /// </summary>
    [JsonProperty("active_skill_id")]
    public int? activeSkillId;
    [JsonProperty("normal_skill_id")]
    public int? normalSkillId;
    [JsonProperty("type_image_number")]
    public int? typeImageNumber;
    [JsonProperty("priority")]
    public int priority;

    /// <summary>
    /// Builds a new UserGameItemLargeData on every read, so changing the returned object never
    /// changes this one, and two reads never return the same instance.
    /// </summary>
    public UserGameItemLargeData userGameItem {
      get {
        // Nineteen members are copied one by one. A member that should travel with the item must
        // be added to this initializer, or the converted item carries its default instead.
        // recycleSaleCoin, saleCoin and isDeleted are not copied.
        return new UserGameItemLargeData() {
          id = this.id,
          createdAt = this.createdAt,
          updatedAt = this.updatedAt,
          userId = this.userId,
          isEquipped = this.isEquipped,
          power = this.power,
          meet = this.meet,
          fielding = this.fielding,
          run = this.run,
          velocity = this.velocity,
          control = this.control,
          breakingBall = this.breakingBall,
          activeSkillId = this.activeSkillId,
          normalSkillId = this.normalSkillId,
          typeImageNumber = this.typeImageNumber,
          priority = this.priority,
          gameItemId = this.gameItemId,
          experiencePoint = this.experiencePoint,
          extensionSlot = this.extensionSlot
        };
      }
    }
  }

}
