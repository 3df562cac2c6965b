/*
 * Holds one league row from master data, read by Newtonsoft.Json from snake_case keys: the
 * league's total ability cap, ranking floor, link to the next league, team and farm size limits,
 * and per-ability caps on game item effects. GetMaxGameItemAbility picks the item cap for one
 * ability, GetNextLeagueData walks one step up the chain through MasterDataManager, and
 * GetPlayerMaxTotalAbility clamps a player's own cap to the league's. The object keeps no state
 * beyond the deserialized fields.
 */
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;
using UnityEngine;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 0007 リーグマスタ(options)/KEY/TRUNCATE THEN INSERT
    /// 対応テーブル名:php_obtero.leagues
    /// 対応Model名:Obtero.Models.LeagueMinimumData</summary>
    [Serializable]
    public class LeagueMinimumData : AbstractEntity
        , IdentifiableEntity
    {
        /// <summary>
        /// Backing field for the virtual id property required by IdentifiableEntity.
        /// </summary>
        private int _id;

        /// <summary>
        /// League ids by class, lowest first; they continue Const.LeagueId (Middle is 2) and follow
        /// each league's next_league_id.
        /// </summary>
        public enum LeagueClass
        {
            /// <summary>
            /// Only the first member is bound to the constant; ChallengeLeague and FirstLeague are
            /// plain literals, so a change to Const.LeagueId.Middle moves MiddleLeague alone.
            /// </summary>
            MiddleLeague = Const.LeagueId.Middle,
            ChallengeLeague = 3,
            FirstLeague = 4,
        }

        /// <summary>
        /// リーグ名
        /// </summary>
        [JsonProperty("name")]
        public string name;
        /// <summary>
        /// 選手ステータス最大値
        /// </summary>
        [JsonProperty("max_total_ability")]
        public int maxTotalAbility;
        /// <summary>
        /// ランキングで出る最低順位
        /// </summary>
        [JsonProperty("min_rank")]
        public int minRank;
        /// <summary>
        /// 次のリーグ
        /// </summary>
        [JsonProperty("next_league_id")]
        public int? nextLeagueId;
        /// <summary>
        /// ゲーム時アイテム効果値上限: パワー
        /// </summary>
        [JsonProperty("max_game_item_power")]
        public int maxGameItemPower;
        /// <summary>
        /// ゲーム時アイテム効果値上限: ミート
        /// </summary>
        [JsonProperty("max_game_item_meet")]
        public int maxGameItemMeet;
        /// <summary>
        /// ゲーム時アイテム効果値上限: 守備
        /// </summary>
        [JsonProperty("max_game_item_fielding")]
        public int maxGameItemFielding;
        /// <summary>
        /// ゲーム時アイテム効果値上限: 走力
        /// </summary>
        [JsonProperty("max_game_item_run")]
        public int maxGameItemRun;
        /// <summary>
        /// ゲーム時アイテム効果値上限: 球速
        /// </summary>
        [JsonProperty("max_game_item_velocity")]
        public int maxGameItemVelocity;
        /// <summary>
        /// ゲーム時アイテム効果値上限: コントロール
        /// </summary>
        [JsonProperty("max_game_item_control")]
        public int maxGameItemControl;
        /// <summary>
        /// ゲーム時アイテム効果値上限: 変化球
        /// </summary>
        [JsonProperty("max_game_item_breaking_ball")]
        public int maxGameItemBreakingBall;
        /// <summary>
        /// ゲーム時アイテム効果値上限: 対戦時の先行度補正
        /// </summary>
        [JsonProperty("max_game_item_priority")]
        public int maxGameItemPriority;
        /// <summary>
        /// 全球場球場数
        /// </summary>
        [JsonProperty("total_spot_num")]
        public int totalSpotNum;
        /// <summary>
        /// チームで編成できる選手の上限
        /// </summary>
        [JsonProperty("team_user_limit")]
        public int teamUserLimit;
        /// <summary>
        /// 二軍で編成できる選手の上限(二軍所属のリーグでは必ず指定されている)
        /// </summary>
        [JsonProperty("farm_user_limit")]
        public int? farmUserLimit;

        /// <summary>
        /// id
        /// </summary>
        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string GetShortName()
        {
            // Replace removes every occurrence of "聯盟" anywhere in the name, not only a suffix; a
            // name without it comes back unchanged, and a null name throws NullReferenceException.
            return name.Replace("聯盟", string.Empty);
        }

        public int GetMaxGameItemAbility(Const.AbilityType abilityType)
        {
            // Seven ability types have a case here; maxGameItemPriority is not reachable through
            // this switch.
            switch (abilityType)
            {
                case Const.AbilityType.Fielding: return maxGameItemFielding;
                case Const.AbilityType.Power: return maxGameItemPower;
                case Const.AbilityType.Meet: return maxGameItemMeet;
                case Const.AbilityType.Run: return maxGameItemRun;
                case Const.AbilityType.Velocity: return maxGameItemVelocity;
                case Const.AbilityType.Control: return maxGameItemControl;
                case Const.AbilityType.BreakingBall: return maxGameItemBreakingBall;
            }
            // Any ability type without a case gets 0 instead of an exception, so a caller cannot
            // tell an unlisted type from a cap of 0.
            return 0;
        }

        public LeagueMinimumData GetNextLeagueData()
        {
            // A null nextLeagueId marks the top of the chain and yields null without a lookup;
            // otherwise the result is whatever MasterDataManager.GetLeagueData returns for that
            // id.
            return nextLeagueId.HasValue ? MasterDataManager.GetLeagueData(nextLeagueId.Value) : null;
        }

        public int GetPlayerMaxTotalAbility(PlayerNormalData playerData)
        {
            // The lower cap wins: with a league cap of 300, a player cap of 250 gives 250 and a
            // player cap of 400 gives 300. playerData must not be null.
            return Mathf.Min(maxTotalAbility, playerData.GetMaxTotalAbility());
        }
    }
}
