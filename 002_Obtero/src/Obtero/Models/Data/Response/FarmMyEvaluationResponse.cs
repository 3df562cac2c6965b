/*
 * Farm evaluation reply holding the list of evaluation id integers.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmMyEvaluationResponse : AbstractEntity
	{
		[JsonProperty("evaluation_ids")]
		public List<int> evaluationIds;
	}
}
