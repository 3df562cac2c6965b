using System.Collections.Generic;


namespace Obtero.Models.Data
{
    /// <summary>
    /// コーポレートソングの更新APIの取得データ
    /// </summary>
    public interface CorpsUpdateInfoDataEntity
    {
        /// <summary>
        /// 直近過去のチームイベント
        /// </summary>
        TeamCorpsRaidData pastTeamCorpsRaid { get; set; }

        /// <summary>
        /// 現在進行中のレイド
        /// </summary>
        /// <value>The user corps raid.</value>
        TeamCorpsRaidData currentTeamCorpsRaid { get; set; }

        /// <summary>
        /// 現在進行中のレイドの敵パラメータ
        /// </summary>
        List<TeamCorpsRaidEnemyData> teamCorpsRaidEnemies { get; set; }


        /// <summary>
        /// 現在コールしているアライ情報
        /// </summary>
        List<CorpsAllyData> corpsAllies { get; set; }

        /// <summary>
        /// 過去の応援情報
        /// </summary>
        List<UserCorpsActionData> userCorpsActions { get; set; }

        /// <summary>
        /// ユーザのコーポレートソングの最新のシーケンス番号
        /// </summary>
        int? lastUserCorpsActionSeqNumber { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントのポイントリスト
        /// </summary>
        List<TeamEventPointLargeData> teamEventPoints { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで取得可能な応援情報
        /// </summary>
        List<TeamEventCheerDetailData> teamEventCheers { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで一定時間内に送られた応援の回数
        /// </summary>
        TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで獲得しているアイテムの情報
        /// </summary>
        List<UserCorpsDropItemData> userCorpsDropItems { get; set; }

        /// <summary>
        /// 現在進行中のチームイベントで獲得したアイテムのシーケンス番号
        /// </summary>
        int? lastUserCorpsDropItemSeqNumber { get; set; }

        /// <summary>
        /// 協力イベントのパワータイムを解放したユーザのリスト
        /// ・userAccountIdのみ
        /// </summary>
        List<UserEventChargePointDetailData> userEventChargePoints { get; set; }

        /// <summary>
        /// 再エントリー必要フラグ
        /// </summary>
        bool reentryRequired { get; set; }

        /// <summary>
        /// コーポレートソング中のユーザーのアイテム
        /// </summary>
        List<UserItemLargeData> userItems { get; set; }
    }
}
