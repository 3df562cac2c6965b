/*
 * Carries one user's appeal board entry: play style, talk style, an optional block id and the
 * appeal text. A detail subclass adds the player and a keep flag, and can take the base fields
 * from another entry.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserAppealBoardLargeData : AbstractEntity, IdentifiableLongEntity {
    /// <summary>
    /// PlayStyle and TalkType keep explicit numbers so values from the JSON map to the same
    /// members; None is 0, which is also what a missing key leaves.
    /// </summary>
    public enum PlayStyle {
      None        = 0,
      AimAtKoshien= 1,
      Enjoy       = 2,
      YourOwnPace = 3,
      InSilence   = 4
    }

    public enum TalkType {
      None     = 0,
      Active   = 1,
      Normal   = 2,
      Inactive = 3
    }

    private long _id;
    [JsonProperty("id")]
    public virtual long id {
      get { return _id; }
      set { _id = value; }
    }
    [JsonProperty("user_id")]
    public long userId;
    [JsonProperty("play_style")]
    public PlayStyle playStyle;
    [JsonProperty("talk_type")]
    public TalkType talkType;
    [JsonProperty("block_id")]
    public int? blockId;
    [JsonProperty("appeal")]
    public string appeal;
  }

  [Serializable]
  public class UserAppealBoardDetailData : UserAppealBoardLargeData {
      [JsonProperty("player")]
      public AppealPlayerData player;

      /// <summary>
      /// Copies only the six base fields from data and leaves player and isKeep as they were, so a
      /// refreshed entry keeps its player object and local keep flag.
      /// </summary>
      public virtual void Merge(UserAppealBoardLargeData data) {
          id = data.id;
          userId = data.userId;
          playStyle = data.playStyle;
          talkType = data.talkType;
          blockId = data.blockId;
          appeal = data.appeal;
      }

      public bool isKeep { get; set; }
  }
}
