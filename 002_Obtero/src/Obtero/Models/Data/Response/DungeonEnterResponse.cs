/*
 * Carries the server reply for entering a dungeon floor, filled by Newtonsoft.Json from the
 * snake_case keys in the JsonProperty attributes. Public fields take their values directly. Five
 * values are held in private fields behind virtual properties that own the keys, which matches the
 * layout of the other DungeonUpdateInfoDataEntity types here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DungeonEnterResponse : AbstractEntity, DungeonUpdateInfoDataEntity
	{
		[JsonProperty("dungeon_player")]
		public DungeonPlayerData dungeonPlayer;

		[JsonProperty("need_physical")]
		public int needPhysical;

		[JsonProperty("revival_need_physical")]
		public int revivalNeedPhysical;

		[JsonProperty("max_floor_num")]
		public int maxFloorNum;

		/// <summary>
		/// is_boss_floor passes through BoolConverter instead of the default boolean reading.
		/// </summary>
		[JsonConverter(typeof(BoolConverter))]
		[JsonProperty("is_boss_floor")]
		public bool isBossFloor;
		private int _teammateCountInDungeon;
		private List<DungeonAllyData> _currentCheeringAllies;

		[JsonProperty("user_event_points")]
		public List<UserEventPointLargeData> userEventPoints;

		[JsonProperty("floor_type")]
		public int floorType;

		[JsonProperty("game_item_bp_ratio")]
		public float gameItemBpRatio;

		/// <summary>
		/// Nullable, so an absent or null bp_ratio_game_item_id stays null; the float
		/// gameItemBpRatio above reads 0 when its key is absent.
		/// </summary>
		[JsonProperty("bp_ratio_game_item_id")]
		public int? bpRatioGameItemID;

		[JsonProperty("game_item_combo_ratio")]
		public float gameItemComboRatio;

		[JsonProperty("combo_ratio_game_item_id")]
		public int? comboRatioGameItemID;

		/// <summary>
		/// Backing fields for the team event properties at the end of the class.
		/// </summary>
		private List<TeamEventPointLargeData> _teamEventPoints;

		private TeamEventFeverPointDetailData _teamEventFeverPoint;

		private List<TeamEventCheerDetailData> _teamEventCheers;

		[JsonProperty("break_gauge_bp_ratio")]
		public float breakGaugeBpRatio;

		/// <summary>
		/// Pass-through property; the JSON key sits here, so deserialization fills
		/// _teammateCountInDungeon via this setter.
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
		public DungeonEnterResponse()
		{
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
