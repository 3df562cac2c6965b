/*
 * Pairs a gacha group's master data with the player's own data for that group; both stay null
 * until assigned.
 */
using UnityEngine;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public partial class GachaGroupInfo {
	public GachaGroupData gachaGroup = null;
	public GachaGroupUserData gachaGroupUser = null;
}
