/*
 * Holds the reply to a mission reward claim. It carries the mission state, tutorial progress,
 * several item inventories, overflowed gifts, and a flag saying whether the mission list must be
 * fetched again. The gold, coin and voucher totals are nullable ints, so a key that is missing or
 * null leaves them null, which is distinct from a real total of 0. isMissionListRefetch goes
 * through the project's BoolConverter.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>ミッション達成 報酬受取API返却データ</summary>
    [Serializable]
    public class MissionCompleteResponse : AbstractEntity
    {
        /// <summary>ミッション情報</summary>
        [JsonProperty("mission_info")]
        public MissionInfoData missionInfo;
        /// <summary>ユーザーチュートリアルフェーズ情報</summary>
        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;
        /// <summary>チュートリアルストーリー</summary>
        [JsonProperty("tutorial_story")]
        public StoryData tutorialStory;
        /// <summary>
        /// Nullable total for gold. It stays null unless the response has a gold key with a number,
        /// so callers can tell "not returned" apart from 0.
        /// </summary>
        [JsonProperty("gold")]
        public int? gold;
        /// <summary>[報酬タイプ'item'中、アイテム'coin'の場合]現在のコイン総数</summary>
        [JsonProperty("coin")]
        public int? coin;
        /// <summary>[報酬タイプ'item'中、アイテム'gacha_voucher'の場合]現在のガチャチケット総数</summary>
        [JsonProperty("gacha_voucher")]
        public int? gachaVoucher;
        /// <summary>ユーザー所持アイテム</summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
        /// <summary>ユーザー携帯アイテム</summary>
        [JsonProperty("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;
        /// <summary>つきみちゃん(成長型)所持アイテム</summary>
        [JsonProperty("user_cutie_growth_items")]
        public List<UserCutieGrowthItemData> userCutieGrowthItems;
        /// <summary>つきみちゃん(回復型)所持アイテム</summary>
        [JsonProperty("user_cutie_cure_items")]
        public List<UserCutieCureItemData> userCutieCureItems;
        /// <summary>つきみちゃん(便利型)所持アイテム</summary>
        [JsonProperty("user_cutie_utility_items")]
        public List<UserCutieUtilityItemData> userCutieUtilityItems;
        /// <summary>＜取扱保留＞ユーザーのスキル本一覧</summary>
        [JsonProperty("user_skill_books")]
        public List<UserSkillBookData> userSkillBooks;
        /// <summary>溢れたユーザープレゼント</summary>
        [JsonProperty("overflow_user_gifts")]
        public List<UserGiftLargeData> overflowUserGifts;
        /// <summary>一覧情報の再取得フラグ</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_mission_list_refetch")]
        public bool isMissionListRefetch;
    }
}
