/*
 * Holds the reply to a yell: the game timelines, the yelling and target players, the yell sequence
 * number, the remaining yell count, stamina before and after, cheer info and two modified-epoch
 * strings. The timelines, the cheer info and both epochs are virtual properties over private
 * fields; the other members are plain fields. Any key that is missing leaves its member at the
 * default, such as null, 0 or 0L.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GameYellResponse : AbstractEntity, GameDTUpdateResponseDataEntity {
		
		private List<GameTimelineLargeData> _gameTimelines;
		[JsonProperty("game_timelines")]
		public virtual List<GameTimelineLargeData> gameTimelines {
			get { return _gameTimelines;}
			set { _gameTimelines = value; }
		}
		
		[JsonProperty("player")]
		public PlayerLargeData player;
		
		[JsonProperty("target_player")]
		public PlayerLargeData targetPlayer;
		
		/// <summary>
		/// Declared as long, unlike the int counts here, so it can hold values above
		/// Int32.MaxValue.
		/// </summary>
		[JsonProperty("yell_seq_number")]
		public long yellSeqNumber;
		
		[JsonProperty("remain_yell_count")]
		public int remainYellCount;
		
		/// <summary>
		/// Both stamina values are sent, so the change is their difference: 50 before and 40 after
		/// gives a drop of 10.
		/// </summary>
		[JsonProperty("before_stamina")]
		public int beforeStamina;
		
		[JsonProperty("after_stamina")]
		public int afterStamina;
		
		private List<GameCheerInfoData> _gameCheerInfo;
		[JsonProperty("game_cheer_info")]
		public virtual List<GameCheerInfoData> gameCheerInfo {
			get { return _gameCheerInfo;}
			set { _gameCheerInfo = value; }
		}
		
		private string _inningsModifiedEpoch;
		[JsonProperty("innings_modified_epoch")]
		public virtual string inningsModifiedEpoch {
			get { return _inningsModifiedEpoch;}
			set { _inningsModifiedEpoch = value; }
		}
		
		private string _teamsModifiedEpoch;
		[JsonProperty("teams_modified_epoch")]
		public virtual string teamsModifiedEpoch {
			get { return _teamsModifiedEpoch;}
			set { _teamsModifiedEpoch = value; }
		}
		
	}
}
