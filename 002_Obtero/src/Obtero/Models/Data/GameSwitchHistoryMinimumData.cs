using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 入替履歴データ:入替の際、どの選手とどの選手を入れ替えたか
	/// </summary>
	[Serializable]
	public class GameSwitchHistoryMinimumData : AbstractEntity
	{
		/// <summary>
		/// ゲームの局面を取得・設定します。
		/// <list type="bullet">
		///	<item><term>1</term><description>先発決定後</description></item>
		/// <item><term>2</term><description>スタートイニング前</description></item>
		/// <item><term>3</term><description>イニング間</description></item>
		/// <item><term>4</term><description>イニング進行中</description></item>
		/// </list>
		/// </summary>
		/// <value>ゲームの局面</value>
		[JsonProperty("game_phase")]
		public int gamePhase;

		/// <summary>
		/// ゲームのIDを取得・設定します。
		/// </summary>
		/// <value>ゲームのID</value>
		[JsonProperty("game_id")]
		public long gameId;

		/// <summary>
		/// チームIDを取得・設定します。
		/// </summary>
		/// <value>チームID</value>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// 交替元の選手IDを取得・設定する。
		/// </summary>
		/// <value>交替元の選手ID</value>
		[JsonProperty("from_player_id")]
		public long fromPlayerId;

		/// <summary>
		/// 交替先の選手IDを取得・設定します。
		/// </summary>
		/// <value>交替先の選手ID</value>
		[JsonProperty("to_player_id")]
		public long toPlayerId;
	}
}
