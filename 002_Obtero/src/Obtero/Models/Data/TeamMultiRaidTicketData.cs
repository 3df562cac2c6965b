/*
 * Holds a required amount and a linked story record for a team multi raid ticket, read from JSON.
 */
using System;
using Beltelio;
using UnityEngine;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	///
	/// TeamMultiRaidTicketデータ保持クラス
	///
	[Serializable]
	public class TeamMultiRaidTicketData: AbstractEntity {
		
		[JsonProperty("required_amount")]
		public int requiredAmount;

		[JsonProperty("story")]
		public StoryData story;
	}
}
