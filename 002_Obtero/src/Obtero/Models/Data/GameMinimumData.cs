using Obtero.Common;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲーム情報の最低限データです。
	/// 必要な情報だけのため、試合画面での使用はできません。
	/// ゲームに参加する選手情報や、チーム情報、ゲームの得点情報、<br/>
	/// これまでの試合の流れを取得する場合は別途取得する必要があります。
	/// </summary>
	[Serializable]
	public class GameMinimumData: AbstractEntity, IdentifiableLongEntity, WeatherAttributeEntity
	{
		/// <summary>
		/// ゲームの状態
		/// </summary>
		public enum GameStatus : int
		{
			/// <summary>
			/// スターティングメンバー決定前
			/// </summary>
			BeforeDecideStartingMember = 0,
			/// <summary>
			/// スターティングメンバー決定後
			/// </summary>
			AfterDecideStartingMember = 1,
			/// <summary>
			/// イニング前
			/// </summary>
			WaitingInning = 2,
			/// <summary>
			/// イニングプレー中
			/// </summary>
			PlayInning = 3,
			/// <summary>
			/// サヨナラ後のポジションチェンジの間
			/// </summary>
			WaitingDeploy = 4,
			/// <summary>
			/// ゲーム終了
			/// </summary>
			EndGame = 5
		}

		/// <summary>
		/// Fixed length of a game in hours, used for both the end time and the update time.
		/// </summary>
		const int ONE_GAME_HOURS = 2;
		/// <summary>
		/// With zero hours, the update time during Koshien equals playAt.
		/// </summary>
		const int KOSHIEN_GAME_HOURS = 0;

		private long _id;
		private Const.WeatherAttribute _weatherAttribute;

		/// <summary>
		/// 現在の回を取得・設定します。
		/// </summary>
		/// <value>現在の回</value>
		[JsonProperty("current_inning")]
		public int currentInning;

		/// <summary>
		/// GameStatusを取得・設定します。
		/// </summary>
		/// <value>GameStatus</value>
		[JsonProperty("status")]
		public GameStatus status;

		/// <summary>
		/// ゲーム種別を取得・設定します。
		/// </summary>
		/// <value>ゲーム種別</value>
		[JsonProperty("type")]
		public GameData.GameType type;

		/// <summary>
		/// 先発発表予定時間を取得・設定します。
		/// </summary>
		/// <value>先発発表予定時間</value>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("announce_starter_at")]
		public DateTime announceStarterAt;

		/// <summary>
		/// 試合開始予定時間を取得・設定します。
		/// </summary>
		/// <value>試合開始予定時間</value>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("play_at")]
		public DateTime playAt;

		/// <summary>
		/// 現在のイニングが開始した時間を取得・設定します。
		/// </summary>
		/// <value>現在のイニングが開始した時間</value>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("start_inning_at")]
		public DateTime startInningAt;

		/// <summary>
		/// アクションシーケンス番号の最大数を取得・設定します。
		/// </summary>
		/// <value>アクションシーケンス番号の最大数</value>
		[JsonProperty("last_action_seq_number")]
		public int lastActionSeqNumber;

		/// <summary>
		/// もしあれば対象となるゲーム特典IDを取得・設定します。
		/// </summary>
		/// <value>ゲーム特典ID</value>
		[JsonProperty("game_incentive_id")]
		public int gameIncentiveId;

		/// <summary>
		/// シーズンIDを取得・設定します。
		/// </summary>
		/// <value>シーズンID</value>
		[JsonProperty("season_id")]
		public int seasonId;

		/// <summary>
		/// リーグIDを取得・設定します。
		/// </summary>
		/// <value>リーグID</value>
		[JsonProperty("league_id")]
		public int leagueId;

		/// <summary>
		/// ゲームのIDを取得・設定します。
		/// </summary>
		/// <value>ゲームのID</value>
		[JsonProperty("id")]
		public virtual long id
		{
			get
			{
				return _id;
			}

			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// ゲームの天候属性を取得・設定します。
		/// </summary>
		/// <value>ゲームの天候属性</value>
		[JsonProperty("weather_attribute")]
		public virtual Const.WeatherAttribute weatherAttribute
		{
			get
			{
				return _weatherAttribute;
			}

			set
			{
				_weatherAttribute = value;
			}
		}

		/// <summary>
		/// ゲームのステータスを取得します。
		/// </summary>
		/// <value>ゲームのステータス</value>
		[JsonIgnore]
		public GameStatus gameStatus{get{return status;}}

		/// <summary>
		/// 終了時間を返します。
		/// </summary>
		/// <returns>終了時間</returns>
		public System.DateTime GetEndAt()
		{
			// End time is playAt plus two hours; a 19:00 start ends at 21:00.
			return playAt.AddHours(ONE_GAME_HOURS);
		}

		/// <summary>
		/// <para>更新時間を返します。</para>
		/// <para>甲子園開催中の場合は、試合開始予定時間をそのまま返します。</para>
		/// </summary>
		/// <returns>更新時間</returns>
		public System.DateTime GetUpdateAt()
		{
			// Reads the current season on every call, so the result can change when the season
			// data changes.
			if (MasterDataManager.currentSeason.isKoshienOpen)
			{
				return playAt.AddHours(KOSHIEN_GAME_HOURS);
			}
			return playAt.AddHours(ONE_GAME_HOURS);
		}

		/// <summary>
		/// 試合の時間を返す。
		/// </summary>
		/// <returns>試合時間</returns>
		public int GetGameTime()
		{
			return ONE_GAME_HOURS;
		}
	}
}
