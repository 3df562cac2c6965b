/*
 * An empty reply type for cancelling a membership request; it adds no fields.
 */
using System;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamMemberCancelRequestResponse : AbstractEntity
    {
    }
}
