using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// friendNum doubles as a signal. The FRIEND_NUMBER_FORCE_UPDATE value must not be read as a
    /// real friend count.
    /// </summary>
    public interface MeteorUpdateInfoDataEntity
    {
        /// <summary>
        /// チームのID
        /// </summary>
        long teamId { get; set; }
        /// <summary>
        /// フレンド人数、戦績データを更新させたいときは FRIEND_NUMBER_FORCE_UPDATE をセットする。
        /// </summary>
        int friendNum { get; set; }
        /// <summary>
        /// 現在進行中のチームイベントで取得可能な応援情報
        /// </summary>
        List<TeamEventCheerDetailData> teamEventCheers { get; set; }
        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られた応援の回数
        /// </summary>
        TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }
    }
}
