using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>Whether the account is linked to one SNS (type is a Const.SnsType number).</summary>
	[Serializable]
	public class SnsTokenData : AbstractEntity
	{
		[JsonProperty("type")]
		public int type;

		[JsonProperty("has_sns_token")]
		[JsonConverter(typeof(Response.BoolConverter))]
		public bool hasSnsToken;
	}
}
