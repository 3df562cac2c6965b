/*
 * Holds one page of team trophies plus paging data, and implements WithPageEntity through the
 * pager property.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamTrophyListResponse : AbstractEntity, WithPageEntity
	{
		#region TeamTrophyListResponse_1

		[JsonProperty("team_trophies")]
		
		public List<TeamTrophyLargeData> teamTrophies = default(List<TeamTrophyLargeData>);
		#endregion

		#region TeamTrophyListResponse_2

		/// <summary>
		/// The pager property's backing field; the JSON key "pager" is bound to the virtual
		/// property below, not to this field.
		/// </summary>
		private PagerData _pager = default(PagerData);
		
		[JsonProperty("pager")]
		
		public virtual PagerData pager
		{
			get
			{
				return this._pager;
			}
			set
			{
				this._pager = value;
			}
		}
		#endregion
	}
}
