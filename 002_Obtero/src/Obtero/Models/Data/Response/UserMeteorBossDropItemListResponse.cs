/*
 * Adds a pager and a drop item list to MeteorBossCollectData, whose other fields come either from
 * JSON or from Merge. Merge copies each listed field from another MeteorBossCollectData instance
 * into this one. The drop item list and the pager are outside Merge and keep their values.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class UserMeteorBossDropItemListResponse : MeteorBossCollectData, WithPageEntity
	{
		#region UserMeteorBossDropItemListResponse_1

		[JsonProperty("user_meteor_drop_items")]
		
		public List<UserMeteorDropItemData> userMeteorDropItems = default(List<UserMeteorDropItemData>);
		#endregion

		#region UserMeteorBossDropItemListResponse_2

		/// <summary>
		/// Backing field for the virtual pager property, which carries the "pager" JSON key.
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

		#region UserMeteorBossDropItemListResponse_3

		/// <summary>
		/// Assigns each of the 23 listed fields from data onto this instance; fields not listed
		/// keep their current values. Passing a null data throws NullReferenceException on the
		/// first access. The listed set includes userMeteorBoss and leaves out the meteorBricks and
		/// destroyedMks that the MeteorCollectData variant copies.
		/// </summary>
		public virtual void Merge(MeteorBossCollectData data)
		{
			this.teamId = data.teamId;
			this.friendNum = data.friendNum;
			this.teamEventCheers = data.teamEventCheers;
			this.teamEventFeverPoint = data.teamEventFeverPoint;
			this.termNumber = data.termNumber;
			this.userEventFeverPoint = data.userEventFeverPoint;
			this.userMeteorBall = data.userMeteorBall;
			this.coin = data.coin;
			this.player = data.player;
			this.userEventPoints = data.userEventPoints;
			this.teamEventPoints = data.teamEventPoints;
			this.eventUserRanking = data.eventUserRanking;
			this.eventTeamRanking = data.eventTeamRanking;
			this.reinitRequired = data.reinitRequired;
			this.sleepTime = data.sleepTime;
			this.userItems = data.userItems;
			this.userGameItems = data.userGameItems;
			this.userCutieGrowthItems = data.userCutieGrowthItems;
			this.userCutieCureItems = data.userCutieCureItems;
			this.userCutieUtilityItems = data.userCutieUtilityItems;
			this.userSkillBooks = data.userSkillBooks;
			this.userUnlockedCuties = data.userUnlockedCuties;
			this.userMeteorBoss = data.userMeteorBoss;
		}
		#endregion
	}
}
