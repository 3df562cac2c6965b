/*
 * Reply type with no members beyond those of AbstractEntity.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendRejectResponse : AbstractEntity
    {
    }
}
