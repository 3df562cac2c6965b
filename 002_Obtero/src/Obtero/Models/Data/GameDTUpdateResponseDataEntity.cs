using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Keep both epoch values as the strings received. Per their comments they serve only to detect
    /// changes, so don't parse them into numbers.
    /// </summary>
    public interface GameDTUpdateResponseDataEntity
    {
        /// <summary>
        /// 試合ダイアログ用 試合経過テキスト情報
        /// </summary>
        /// <value>The game timelines.</value>
        List<GameTimelineLargeData> gameTimelines { get; set; }

        /// <summary>
        /// 試合ダイアログ用 チーム情報
        /// </summary>
        /// <value>The game cheer info.</value>
        List<GameCheerInfoData> gameCheerInfo { get; set; }

        /// <summary>
        /// 試合経過テキストの更新を検出するための文字列
        /// </summary>
        /// <value>The innings modified epoch.</value>
        string inningsModifiedEpoch { get; set; }
        /// <summary>
        /// 試合予定の確認用文字列
        /// </summary>
        /// <value>The teams modified epoch.</value>
        string teamsModifiedEpoch { get; set; }
    }
}
