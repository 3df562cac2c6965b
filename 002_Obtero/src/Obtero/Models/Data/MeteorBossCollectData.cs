/*
 * Collect result for boss meteor play: everything in MeteorCollectBaseData plus the user's boss
 * challenge state. Merge overwrites the listed base fields with those of another
 * MeteorCollectBaseData and leaves userMeteorBoss untouched.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class MeteorBossCollectData : MeteorCollectBaseData
	{
		/// <summary>
		/// ボス流星ボスチャレンジ
		/// </summary>
		[JsonProperty("user_meteor_boss")]
		public UserMeteorBossData userMeteorBoss;

		/// <summary>
		/// data must not be null; only the members assigned below are taken from it.
		/// </summary>
		public virtual void Merge(MeteorCollectBaseData data)
		{
			this.teamId = data.teamId;
			this.friendNum = data.friendNum;
			this.teamEventCheers = data.teamEventCheers;
			this.teamEventFeverPoint= data.teamEventFeverPoint;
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
		}
	}
}
