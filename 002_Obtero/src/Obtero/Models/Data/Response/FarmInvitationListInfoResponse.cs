/*
 * Paged list of farm team scout entries, with pager data stored in a private field behind a
 * virtual property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmInvitationListInfoResponse : AbstractEntity, WithPageEntity
	{
		[JsonProperty("team_farm_scouts")]
		public List<FarmTeamAppealNormalData> teamFarmScouts;

		private PagerData _pager;

		[JsonProperty("pager")]
		virtual public PagerData pager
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
	}
}
