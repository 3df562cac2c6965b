using System.Collections.Generic;


namespace Obtero.Models.Data
{
    /// <summary>
    /// 釣りゲーム更新APIの取得データ
    /// </summary>
    public interface FishingUpdateInfoDataEntity
    {
        /// <summary>
        /// プレイヤーリスト
        /// </summary>
        List<FishingPlayerData> players { get; set; }

        /// <summary>
        ///   ユーザの応援
        /// </summary>
        /// <value>The user cheers.</value>
        List<TeamEventCheerDetailData> teamEventCheers { get; set; }

        /// <summary>
        ///   ユーザが捕まえた魚リスト
        /// </summary>
        /// <value>The user fishings.</value>
        List<UserFishingLargeData> userFishings { get; set; }
       
        /// <summary>
        ///   チームのフィーバー効果
        /// </summary>
        /// <value>The team event fever point.</value>
        TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

        /// <summary>
        ///   チーム応援ポイント取得情報
        /// </summary>
        /// <value>The team event points.</value>
        List<TeamEventPointLargeData> teamEventPoints { get; set; }
    }
}
