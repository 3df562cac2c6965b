/*
 * Carries only the five dungeon update values, each stored in a private field behind a virtual
 * property that owns its snake_case JSON key. The same property set, with the same keys, appears
 * in the dungeon enter, prepare-start and complete responses, which also declare
 * DungeonUpdateInfoDataEntity.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DungeonUpdateInfoResponse : AbstractEntity, DungeonUpdateInfoDataEntity
	{
		/// <summary>
		/// Backing fields; their JSON keys are declared on the matching properties below.
		/// </summary>
		private int _teammateCountInDungeon;
		private List<DungeonAllyData> _currentCheeringAllies;

		private List<TeamEventPointLargeData> _teamEventPoints;

		private TeamEventFeverPointDetailData _teamEventFeverPoint;

		private List<TeamEventCheerDetailData> _teamEventCheers;

		public DungeonUpdateInfoResponse()
		{
		}
		/// <summary>
		/// Pass-through accessors; a missing teammate_count_in_dungeon leaves the int at 0.
		/// </summary>
		[JsonProperty("teammate_count_in_dungeon")]
		virtual public int teammateCountInDungeon
		{
			get
			{
				return this._teammateCountInDungeon;
			}
			set
			{
				this._teammateCountInDungeon = value;
			}
		}
		[JsonProperty("current_cheering_allies")]
		virtual public List<DungeonAllyData> currentCheeringAllies
		{
			get
			{
				return this._currentCheeringAllies;
			}
			set
			{
				this._currentCheeringAllies = value;
			}
		}

		[JsonProperty("team_event_points")]
		virtual public List<TeamEventPointLargeData> teamEventPoints
		{
			get
			{
				return this._teamEventPoints;
			}
			set
			{
				this._teamEventPoints = value;
			}
		}
		[JsonProperty("team_event_fever_point")]
		virtual public TeamEventFeverPointDetailData teamEventFeverPoint
		{
			get
			{
				return this._teamEventFeverPoint;
			}
			set
			{
				this._teamEventFeverPoint = value;
			}
		}
		[JsonProperty("team_event_cheers")]
		virtual public List<TeamEventCheerDetailData> teamEventCheers
		{
			get
			{
				return this._teamEventCheers;
			}
			set
			{
				this._teamEventCheers = value;
			}
		}
	}
}
