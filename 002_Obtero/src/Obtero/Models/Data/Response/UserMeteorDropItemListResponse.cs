/*
 * Adds a pager and a drop item list to MeteorCollectData. Merge overwrites the inherited fields
 * from another MeteorCollectData instance and leaves the two added fields unchanged.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class UserMeteorDropItemListResponse : MeteorCollectData, WithPageEntity
	{
		#region UserMeteorDropItemListResponse_1

		[JsonProperty("user_meteor_drop_items")]
		
		public List<UserMeteorDropItemData> userMeteorDropItems = default(List<UserMeteorDropItemData>);
		#endregion

		#region UserMeteorDropItemListResponse_2

		/// <summary>
		/// Backing field for the virtual pager property, which is what the "pager" key binds to.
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

		#region UserMeteorDropItemListResponse_3

		/// <summary>
		/// Copies each of the 24 listed fields from data onto this instance; any field not listed
		/// keeps its value, and a null data throws NullReferenceException. Unlike the boss variant,
		/// this list copies meteorBricks and destroyedMks and has no userMeteorBoss. Fields added
		/// to MeteorCollectData later need a matching line here.
		/// </summary>
		public virtual void Merge(MeteorCollectData data)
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
			this.meteorBricks = data.meteorBricks;
			this.destroyedMks = data.destroyedMks;
		}
		#endregion
	}
}
