/*
 * Holds a page of koshien entry team histories. The pager is a virtual property over _pager, while
 * koshienEntryTeams is a plain field.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class KoshienListResponse : AbstractEntity, WithPageEntity {
		
		private PagerData _pager;
		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager;}
			set { _pager = value; }
		}
		
		[JsonProperty("koshien_entry_teams")]
		public List<KoshienEntryTeamHistoryData> koshienEntryTeams;
	}
}
