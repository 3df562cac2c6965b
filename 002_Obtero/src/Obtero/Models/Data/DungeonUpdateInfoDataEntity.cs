using System.Collections.Generic;


namespace Obtero.Models.Data
{
    /// <summary>
    /// レイドの更新APIの取得データ
    /// </summary>
    public interface DungeonUpdateInfoDataEntity
    {
        /// <summary>
        /// ダンジョン中のチームメイトの人数
        /// </summary>
        int teammateCountInDungeon { get; set; }

        /// <summary>
        /// 直近のダンジョンより前に応援してくれたアライのリスト
        /// </summary>
        List<DungeonAllyData> currentCheeringAllies { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントのポイントリスト
        /// </summary>
        List<TeamEventPointLargeData> teamEventPoints { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られた応援の回数
        /// </summary>
        TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで取得可能な応援情報
        /// </summary>
        List<TeamEventCheerDetailData> teamEventCheers { get; set; }
    }
}
