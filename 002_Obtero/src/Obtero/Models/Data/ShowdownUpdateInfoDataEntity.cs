using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 攻城戦の更新APIの取得データ
    /// </summary>
    public interface ShowdownUpdateInfoDataEntity
    {
        /// <summary>
        /// 再エントリー必要フラグ
        /// </summary>
        bool reentryRequired { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで取得可能な応援情報
        /// </summary>
        List<TeamEventCheerDetailData> teamEventCheers { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られたアライの応援の情報（応援ウォール用）
        /// </summary>
        List<ShowdownAllyData> showdownAllies { get; set; }

        /// <summary>
        /// ユーザの攻城戦情報
        /// </summary>
        UserShowdownData userShowdown { get; set; }

        /// <summary>
        /// 一定時間内に送られたコンボ回数の割合
        /// </summary>
        /// <value>The combo ratio.</value>
        float comboRatio { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られたユーザの応援の情報
        /// </summary>
        List<UserShowdownActionData> userShowdownActions { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られた応援の回数
        /// </summary>
        TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

        /// <summary>
        /// 責任感イベントの情報
        /// </summary>
        TeamEventDailyGroupLargeData teamEventDailyGroup { get; set; }

        /// <summary>
        /// ユーザの応援リスト
        /// </summary>
        List<UserEventCheerLargeData> userEventCheers { get; set; }
    }
}
