using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    /// <summary>
    /// Empty reply model that declares no fields of its own beyond AbstractEntity.
    /// </summary>
    [Serializable]
    public class ProfileUserChangeNameResponse : AbstractEntity {
    }
}
