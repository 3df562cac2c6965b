/*
 * Describes one saved avatar item set: its number, its name, the item ids in it and whether it is
 * the set currently equipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  [Serializable]
  public class UserAvatarItemEquipmentSetData : AbstractEntity, UserEquipmentSetEntity {
    private int _setNumber;
    [JsonProperty("set_number")]
    public virtual int setNumber {
      get { return _setNumber; }
      set { _setNumber = value; }
    }

    private string _name;
    [JsonProperty("name")]
    public virtual string name {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// itemIds is a plain field and stays null when item_ids is absent from the JSON.
    /// </summary>
    [JsonProperty("item_ids")]
    public List<int> itemIds;

    /// <summary>
    /// is_equipped is read through BoolConverter.
    /// </summary>
    private bool _isEquipped;
    [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
    [JsonProperty("is_equipped")]
    public virtual bool isEquipped {
      get { return _isEquipped; }
      set { _isEquipped = value; }
    }
  }

}
