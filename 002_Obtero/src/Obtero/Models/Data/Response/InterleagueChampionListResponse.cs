/*
 * Holds one page of interleague champion blocks. The pager is a virtual property over _pager, and
 * the block list is a plain field that stays null if its key is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class InterleagueChampionListResponse : AbstractEntity, WithPageEntity {
		
		private PagerData _pager;
		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager;}
			set { _pager = value; }
		}
		
		[JsonProperty("interleague_champion_blocks")]
		public List<InterleagueChampionBlockData> interleagueChampionBlocks;
		
		
	}
}
