/*
 * Holds a page of game timelines. The pager is a virtual property over _pager, while gameTimelines
 * is a plain field that stays null if its key is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GameYellDTHistoryResponse : AbstractEntity, WithPageEntity {
		
		private PagerData _pager;
		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager;}
			set { _pager = value; }
		}
		
		[JsonProperty("game_timelines")]
		public List<GameTimelineLargeData> gameTimelines;
		
		
	}
}
