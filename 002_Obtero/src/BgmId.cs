/// <summary>
/// <see cref="SoundDataBase_BGM"/>に登録されている音楽ID.
/// </summary>
public enum BgmId
{
    /// <summary>
    /// None (-1) means no BGM. Same is 0 and Top is 1. The values must keep matching the
    /// SoundDataBase_BGM entries.
    /// </summary>
    None = -1,
    Same,
    Top,                    // トップ画面
    Common,                 // 共通？
    Practice = 4,           // 練習
    Shop = 7,               // ショップ
    GameCommon = 9,         // 場外バトル：共通
    AssetBundle = 10,       // アセットバンドル内のBGM【場所指定】

    /// <summary>
    /// Members after an explicit value count up from it. GameEnemyTeam is 102 and FishingBoss is
    /// 107.
    /// </summary>
    GameMyTeam = 101,       // 場外バトル：自陣
    GameEnemyTeam,          // 場外バトル：敵陣
    PracticeStatusUpIntroduction,    // 練習：ステータスアップイントロダクション
    PracticeStatusUpGauge,    // 練習：ステータスアップゲージ
  　MiniGameBattle,        // ミニゲーム
    FishingNormal,       // ミニゲーム魚釣り
    FishingBoss, 　       // ミニゲーム魚釣りBOSS

    Cutie = 201,                    // おしゃれ
    /// <summary>
    /// Showdown through DungeonBoss runs from 301 to 314. Inserting a member here shifts every
    /// later value.
    /// </summary>
    Showdown = 301,                 // 対決
    ShowdownExpImprovement,         // 対決EP稼ぎ
    Corps,                          // 部団
    CorpsBoss,                      // 部団BOSS
    DuelGame,                       // 決闘ゲーム 
    DuelStage,                      // 決闘ステージ
    DuelBonusTime,                  // 決闘ボーナスタイム
    Meteor,                         // メテオレース
    MeteorBoss,                     // メテオレースBOSS
    MeteorBonusTime,                // メテオレースボーナスタイム
    CyclingWait,                    // 自転車ゲーム待機中
    CyclingGame,                    // 自転車ゲーム
    DungeonNormal,                  // ダンジョン通常BGM
    DungeonBoss,                    // ダンジョンボスBGM

    // コラボ
    KunioCollabo = 1001,
}
