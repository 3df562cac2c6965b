using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントアイテム効果属性機種割合データ</summary>
    [Serializable]
    public class EventGameItemAttrsBase : AbstractEntity
    {
    }
}
