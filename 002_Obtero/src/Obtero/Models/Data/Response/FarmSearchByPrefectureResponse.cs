/*
 * Prefecture search reply: a list of farm team appeal entries from team_appeal_infos.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmSearchByPrefectureResponse : AbstractEntity
	{
		[JsonProperty("team_appeal_infos")]
		public List<FarmTeamAppealNormalData> teamAppealInfos;
	}
}
