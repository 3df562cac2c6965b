/*
 * Holds a page of team scout entries and the remaining scout count, and implements WithPageEntity.
 * The pager sits behind a virtual property over a private field, so a subclass can override its
 * access.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutListInfoResponse : AbstractEntity, WithPageEntity
    {
		[JsonProperty("team_scouts")]
        public List<TeamScoutedUserAppealData> teamScouts;
		[JsonProperty("scout_remain_count")]
        public int scoutRemainCount;

		#region Transient
		private PagerData _pager;
		#endregion

		[JsonProperty("pager")]
		public virtual PagerData pager {
			get { return _pager; }
			set { _pager = value; }
		}
    }
    
}
