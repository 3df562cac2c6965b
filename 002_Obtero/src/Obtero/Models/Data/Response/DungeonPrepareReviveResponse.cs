/*
 * Reply when preparing a dungeon revival: a token string and the list of floor battle data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DungeonPrepareReviveResponse : AbstractEntity
	{
		[JsonProperty("token")]
		public string token;

		[JsonProperty("floor_battles")]
		public List<DungeonBattleData> floorBattles;
	}
}
