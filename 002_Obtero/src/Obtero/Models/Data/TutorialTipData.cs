/*
 * Describes one tutorial tip read from JSON: an id, the number of the image to show, whether it is
 * shown at the first download, and a start and end time.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class TutorialTipData : AbstractEntity, IdentifiableEntity, TermEntity {

    private int _id;
    private DateTime _startAt;
    private DateTime _endAt;

    /// <summary>
    /// id, startAt and endAt are virtual properties over the private fields, so a subclass can
    /// override them; imageNumber and showAtFirstDownload are plain fields.
    /// </summary>
    [JsonProperty("id")]
    public virtual int id {
      get { return _id; }
      set { _id = value; }
    }

    [JsonProperty("image_number")]
    public int imageNumber;

    /// <summary>
    /// show_at_first_download is read through BoolConverter rather than Newtonsoft.Json's own bool
    /// handling.
    /// </summary>
    [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
    [JsonProperty("show_at_first_download")]
    public bool showAtFirstDownload;

    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("start_at")]
    public virtual DateTime startAt {
      get { return _startAt; }
      set { _startAt = value; }
    }

    [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
    [JsonProperty("end_at")]
    public virtual DateTime endAt {
      get { return _endAt; }
      set { _endAt = value; }
    }
  }

}
