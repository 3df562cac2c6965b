/*
 * Holds a user's state for one area: which area, its start and end time, the players in pair
 * training, and optional raid and derby ids, all filled from JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserAreaLargeData : AbstractEntity, AreaStatusDataEntity, TermEntity {
    [JsonProperty("id")]
    public long id;
    [JsonProperty("user_id")]
    public long userId;

    private DateTime _startAt;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("start_at")]
    public virtual DateTime startAt {
      get { return _startAt; }
      set { _startAt = value; }
    }

    private DateTime _endAt;
    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("end_at")]
    public virtual DateTime endAt {
      get { return _endAt; }
      set { _endAt = value; }
    }

    private int _areaId;
    [JsonProperty("area_id")]
    public virtual int areaId {
      get { return _areaId; }
      set { _areaId = value; }
    }

    /// <summary>
    /// pairTrainingPlayers stays null when the key is missing, so callers must check it before
    /// iterating.
    /// </summary>
    private List<PairTrainingPlayerData> _pairTrainingPlayers;
    [JsonProperty("pair_training_players")]
    public virtual List<PairTrainingPlayerData> pairTrainingPlayers {
      get { return _pairTrainingPlayers; }
      set { _pairTrainingPlayers = value; }
    }

    /// <summary>
    /// raidId and derbyId are nullable, so a JSON null or a missing key gives null rather than 0,
    /// and an id of 0 stays distinguishable from no id.
    /// </summary>
    private int? _raidId;
    [JsonProperty("raid_id")]
    public virtual int? raidId {
      get { return _raidId; }
      set { _raidId = value; }
    }

    private int? _derbyId;
    [JsonProperty("derby_id")]
    public virtual int? derbyId {
      get { return _derbyId; }
      set { _derbyId = value; }
    }
  }
}
