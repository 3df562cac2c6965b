/*
 * Adds nothing, so its rows behave exactly as TeamKickoutListItemBase.
 */
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class TeamKickoutListItemPrivate : TeamKickoutListItemBase
{
}
