using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DungeonPracticeData : AbstractEntity
	{
		/// <summary>
		/// Event id
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// Fever point details for this event's practice page.
		/// </summary>
		[JsonProperty("team_event_fever_point")]
		public TeamEventFeverPointDetailData teamEventFeverPoint;

		/// <summary>
		/// ダンジョンに参戦中のメンバー数
		/// 
		/// 空の場合は0
		/// </summary>
		[JsonProperty("teammate_count_in_dungeon")]
		public int teammateCountInDungeon;

		/// <summary>
		/// アラートの表示に必要なダンジョンの最大深度
		/// 
		/// この深度以上か、
		/// 今と同じ深度の場合は
		/// アラートを表示する
		/// </summary>
		[JsonProperty("max_floor_num")]
		public int maxFloorNum;
		
		public DungeonPracticeData () : base()
		{

		}
	}
}
