/*
 * Farm answer info reply holding the list of answer id integers.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmUserAnswerInfoResponse : AbstractEntity
	{
		[JsonProperty("answer_ids")]
		public List<int> answerIds;
	}
}
