/*
 * Fishing challenge reply holding one FishingResultInfoData from fishing_result.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FishingChallengeResponse : AbstractEntity
	{
		[JsonProperty("fishing_result")]
		public FishingResultInfoData fishingResult;
	}
}
