/*
 * Records one step of a user's corps raid action against an enemy, with the team, event, points
 * and sequence number. It answers whether the step is a start or a completion and whether its play
 * window has passed.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserCorpsActionData : AbstractEntity, IdentifiableLongEntity,
      DateModifiedAuditEntity {
    /// <summary>
    /// Neither enum defines 0, so a missing status or type key leaves a value that isStart and
    /// isComplete both reject.
    /// </summary>
    public enum EnemyStatus {
      Alive                 = 1,
      Destroyed             = 2
    }

    public enum Type {
      Start                 = 1,
      Complete              = 2
    }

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

    private const int _playableMinutes = 1;
    /// <summary>
    /// True when more than one minute has passed since updatedAt, measured by DateTimeUtil.Now.
    /// With updatedAt at 10:00:00, a Now of 10:00:59 or exactly 10:01:00 gives false, and 10:01:01
    /// gives true.
    /// </summary>
    public bool IsExpiredForPlaying() {
      return updatedAt.AddMinutes(_playableMinutes) < DateTimeUtil.Now;
    }

    [JsonProperty("user_id")]
    public long userId;
    [JsonProperty("team_id")]
    public int teamId;
    [JsonProperty("event_id")]
    public int eventId;
    [JsonProperty("team_corps_raid_enemy_id")]
    public long teamCorpsRaidEnemyId;
    [JsonProperty("team_corps_raid_enemy_status")]
    public EnemyStatus teamCorpsRaidEnemyStatus;
    [JsonProperty("type")]
    public Type type;
    [JsonProperty("raw_point")]
    public long rawPoint;
    [JsonProperty("point")]
    public long point;
    [JsonProperty("seq_number")]
    public int seqNumber;

    public bool isStart {
      get {
        return this.type == Type.Start;
      }
    }

    public bool isComplete {
      get {
        return this.type == Type.Complete;
      }
    }

    /// <summary>
    /// enemyId is another name for teamCorpsRaidEnemyId, so setting either changes the same value.
    /// </summary>
    public long enemyId {
      get { return teamCorpsRaidEnemyId;  }
      set { teamCorpsRaidEnemyId = value; }
    }
  }

}
