/*
 * Declares no members of its own; only AbstractEntity's members apply.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendCancelResponse : AbstractEntity
    {
    }
}
