/*
 * Holds the tutorial's story entries as one object read from JSON. Each field is bound by its
 * JsonProperty key to one StoryData for a tutorial moment, from the My Page steps through dice,
 * ability, coin, card, collection, locker equipment and user name registration. Nothing here
 * chooses or plays a story; other code reads the fields one by one. The binding goes through the
 * JsonProperty string, so renaming a C# field is harmless. Changing a key string, including
 * spellings such as well_come and wellcome, stops that field from being filled.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  /// <summary>
  /// A key missing from the JSON leaves its field at the default value for StoryData, so readers
  /// must expect that for any step. The [Obsolete] fields stay public and keep their JsonProperty
  /// keys, so Newtonsoft.Json still fills them; the attribute only makes the compiler warn where
  /// code refers to them. Several comments repeat (three say ロッカー装備説明, two say コイン獲得), so the key,
  /// not the comment, tells those fields apart.
  /// </summary>
  [Serializable]
  public class TutorialStoryInfoData : AbstractEntity {

    // My Page 初回
    [JsonProperty("my_page_first_times")]
    public StoryData myPageFirstTimes;

    // My Page 練習中
    [JsonProperty("my_page_practice_now")]
    public StoryData myPagePracticeNow;

    // My Page 練習選択
    [JsonProperty("my_page_select_practice")]
    public StoryData myPageSelectPractice;

    // ダイス初説明
    [JsonProperty("dice_explanation")]
    public StoryData diceExplanation;

    // アビリティ初説明
    [JsonProperty("ability_gauge_before")]
    public StoryData abilityGaugeBefore;

    // アビリティルーレット前
    [JsonProperty("ability_gauge_roulette_before")]
    public StoryData abilityGaugeRouletteBefore;

    // アビリティルーレット後
    [JsonProperty("ability_gauge_roulette_after")]
    public StoryData abilityGaugeRouletteAfter;

    // アビリティ説明報酬受取後
    [JsonProperty("ability_gauge_after")]
    public StoryData abilityGaugeAfter;

    // コイン獲得
    [JsonProperty("coin_get_before")]
    public StoryData coinGetBefore;

    // コインルーレット後
    [JsonProperty("coin_get_roulette_after")]
    public StoryData coinGetRouletteAfter;

    // コイン獲得
    [JsonProperty("coin_get_after")]
    public StoryData coinGetAfter;

    // カード獲得
    [JsonProperty("card_get_before")]
    public StoryData cardGetBefore;

    // アビリティカードルーレット後
    [JsonProperty("card_get_roulette_after")]
    public StoryData cardGetRouletteAfter;

    // カード獲得
    [JsonProperty("card_get_after")]
    public StoryData cardGetAfter;

    // カード使用前
    [JsonProperty("card_use_before")]
    public StoryData cardUseBefore;

    // カード使用選択
    [JsonProperty("card_use_select")]
    public StoryData cardUseSelect;

    // カード使用確定
    [JsonProperty("card_use_confirm")]
    public StoryData cardUseConfirm;

    // カード使用後
    [JsonProperty("card_use_after")]
    public StoryData cardUseAfter;

    // ダイス増加後
    [JsonProperty("dice_count_after")]
    public StoryData diceCountAfter;

    // コレクション獲得前
    [JsonProperty("collection_get_before")]
    public StoryData collectionGetBefore;

    // コレクション獲得後
    [JsonProperty("collection_get_after")]
    public StoryData collectionGetAfter;

    // アビリティ再説明後
    [JsonProperty("ability_gauge_again_after")]
    public StoryData abilityGaugeAgainAfter;

    // チュートリアル完了ありがとう
    [JsonProperty("complete_thanks")]
    public StoryData completeThanks;

    // 試しのバトル入口前説明
    [JsonProperty("practice_complete")]
    public StoryData practiceComplete;

    // 試しのバトル結果
    [JsonProperty("practice_result")]
    public StoryData practiceResult;

    // タウンの手持ちガイド前
    [Obsolete]
    [JsonProperty("town_collection_guide")]
    public StoryData townCollectionGuide;

    // 手持ちを開く前
    [Obsolete]
    [JsonProperty("collection_open_before")]
    public StoryData collectionOpenBefore;

    // 手持ちウェルカム
    [Obsolete]
    [JsonProperty("collection_well_come")]
    public StoryData collectionWellCome;

    // 手持ち両替前
    [Obsolete]
    [JsonProperty("collection_exchange_before")]
    public StoryData collectionExchangeBefore;

    // 手持ち両替後
    [Obsolete]
    [JsonProperty("collection_exchange_after")]
    public StoryData collectionExchangeAfter;

    // タウンのガチャガイド前
    [Obsolete]
    [JsonProperty("town_gacha_guide")]
    public StoryData townGachaGuide;

    // ガチャウェルカム
    [Obsolete]
    [JsonProperty("gacha_well_come")]
    public StoryData gachaWellCome;

    // ガチャを引く前
    [Obsolete]
    [JsonProperty("gacha_draw_before")]
    public StoryData gachaDrawBefore;

    // ガチャ引き後
    [Obsolete]
    [JsonProperty("gacha_draw_after")]
    public StoryData gachaDrawAfter;

    // 装備ページ入口
    [Obsolete]
    [JsonProperty("equipment_item_before")]
    public StoryData equipmentItemBefore;

    // ロッカー装備説明
    [JsonProperty("locker_equipment_wellcome")]
    public StoryData lockerEquipmentWellcome;

    // ロッカー装備説明
    [JsonProperty("locker_equipment_before")]
    public StoryData lockerEquipmentBefore;

    // ロッカー装備説明
    [JsonProperty("locker_equipment_after")]
    public StoryData lockerEquipmentAfter;

    // ロッカー装備入口
    [JsonProperty("equipment_item_after")]
    public StoryData equipmentItemAfter;

    // ユーザー名登録後
    [JsonProperty("register_user_name_after")]
    public StoryData registerUserNameAfter;
  }

}
