/// <summary>
/// <see cref="SoundDataBase_SE"/>に登録されている効果音ID.
/// </summary>
public enum SeId {
    /// <summary>
    /// None (0) means no sound. The other values are IDs registered in SoundDataBase_SE, so they
    /// must not be renumbered. There is no member for 4, 43–100, 198 or 252–253.
    /// </summary>
    None = 0,
    Purchase = 1,
    Jump = 2,
    LoginBonus = 3,
    Button = 5,
    OK = 6,
    Cancel = 7,
    CantTap = 8,
    Speak = 9,
    SlideTab = 10,
    RollDice = 11,
    ThrowDice = 12,
    BoundDice = 13,
    Footprint = 14,
    PunchBox = 15,
    GetCoinS = 16,
    GetCoinL = 17,  // ガチャ結果
    AbilityUpS = 18,
    AbilityUpL = 19,
    FacilityS = 20,
    FacilityL = 21,
    GaugeUp = 22,
    FacilityLvlup = 23,
    GetItem = 24,
    ResultGetCoin = 25,    // リザルト画面 コインカウントアップ
    PairTrainingUpdateSquare = 26, // マスの色が変わる音
    GetDicePopup = 27,
    PracticeGetCollection = 28,     // いちねんせいとやったよが出た時の音
    UseDiceGetCard = 29,     // ガチャを回す時のSE
    /// <summary>
    /// The four gacha roll sounds go up in number as the speed goes up, from 30 (low) to 33
    /// (turbo).
    /// </summary>
    GachaRollLowSpeed = 30,     // ガチャが回転する音(低速) 
    GachaRollMiddleSpeed = 31,     // ガチャが回転する音(中) 
    GachaRollHighSpeed = 32,     // ガチャが回転する音(高速)
    GachaRollTurboSpeed = 33,     // ガチャが回転する音(ターボ)
    /// <summary>
    /// 34–36 form the experience-gain set. 40–41 are a separate experience-up pair.
    /// </summary>
    ExpUp1 = 34,    // 経験値が溜まる音
    ExpUp2 = 35,    // 経験値が溜まる音2
    ExpUpComplete = 36,	// 経験値UPチャレンジ達成
    ChangeExtenion = 37,	// 拡張子目変更
    SubmitExtension = 38,	// 拡張子入力確定
    CompleteExtension = 39,	// 拡張子入力完了
    ExperiencePointUPCompletion = 40,    //経験値UP完了SE
    ExperiencePointUP = 41,    //経験値UP音SE
    StaminaRecovery = 42,      // スタミナ回復
    /// <summary>
    /// In-game baseball sounds are grouped by tens. 101–102 are pitching, 111–121 are batting,
    /// catching and fielding, 131 is running, and 141–143 are the audience.
    /// </summary>
    GamePitcherStrike = 101,
    GamePitcherThrow = 102,
    GameBatterSwing = 111,
    GameBatterHit = 112,
    GameBatterHomerun = 113,
    GameBatterStruckOut = 114,
    GameCatcherMittShort = 115,
    GameCatcherMittLong = 116,
    GameDefenseCatch = 117,
    GameDefenseCatchError = 118,
    AudienceCheer = 119,
    GameRunnerSliding = 120,
    GameCatcherCatch = 121,
    GameRunnerRun = 131,
    GameAudienceHomerunEffect = 141,
    GameAudienceGetScore = 142,
    GameAudienceLoseScore = 143,
    /// <summary>
    /// 151–152 is the skill up/down pair. 160–161 are timeline sounds.
    /// </summary>
    GameSkillUp = 151,
    GameSkillDown = 152,
    TimelineComment = 160,
    TimelineStamp = 161,
    GameHighFive = 162,    // ハイタッチ
    GameAddScore = 170,
    Equip = 171,    // 装備
    GroundDog = 172,    // 地面犬
    GachaBallShoot = 173,    // ガチャボール発射
    GroundLoudspeaker = 174,    // 地面スピーカー
    SchoolClassroom = 175,    // 学校教室
    /// <summary>
    /// 176–181 are the menu button presses.
    /// </summary>
    GlobalMenu = 176,    // 画面下グルーバルメニューボタン押下
    TrainingButton = 177,    // 練習ボタン押下
    CollectionButton = 178,    // 下部カード図鑑ボタン押下
    GachaButton = 179,    // ガチャボタン押下
    ShopButton = 180,    // ショップボタン押下
    StadiumButton = 181,    // 場外メニューボタン押下
    GachaResultChime = 182,    // ガチャ結果チャイム
    CollectionRequest = 183,    // カード図鑑の「やったよ」ボタン
    CollectionSearch = 184,    // カード図鑑検索SE
    CollectionResult = 185,    // カード図鑑結果
    /// <summary>
    /// 186 is the general error sound, separate from CantTap (8).
    /// </summary>
    Error = 186,    // エラー
    PracticeNevermind = 187,    // 練習結果の「ざんね〜〜ん」SE
    PracticeSoundsGood = 188,    // 練習結果の「もうちょいいけそう」SE
    PracticeNice = 189,    // 練習結果の「ナイス」SE
    PracticeExcellent = 190,    // 練習結果の「エクセレント」SE
    AbilityUpLoop = 191,    // 能力値UPの明るい方向SEループ
    GameDefenseCatchBig = 192, // 外野キャッチ(大きめのキャッチ音)
    AbilityUpThrow = 193,	// 練習結果に出るド派手能力値UP用(何倍みたいな音)
    Whistle = 194,	// 笛sw_se_whistle)
    PracticeStart = 195, // 練習開始SE
    BlastOff = 196, // バトル開始SE
    Sliding = 197, // スライディング
    EventBatSpark = 199, // イベント特別アイテム バットから火花SE
    EventSpecialItemUse = 200, //イベント特別アイテム 使用SE
    /// <summary>
    /// 201–213 cover the mini-game, fishing and boss sounds.
    /// </summary>
    BossDamage = 201,   // ミニゲーム BossDamage
    MiniGameShowRank = 202, // ミニゲーム 結果ランク表示SE
    FishingThrow = 203, // 釣り 投げる
    FishingFished = 204, // 釣り つれた
    FishingBossFished = 205, // 釣りボス 釣れた
    FishingRage = 206, // 釣りボス 怒るSE
    FishingBossRoar = 207, // 釣りボス 咆哮SE
    FishingBigSprash = 208, //釣リボス 水の演出
    Warning = 209, // 警告
    FishingBossGrowl = 210, // 釣りボス 唸り声
    FishingBossBark = 211, // 釣り男 吠え声
    Seismic = 212, // 振動
    EatFail = 213, // 咀嚼 失敗
    EatSuccess = 214, // 咀嚼
    Machine = 215, // 機械
    FacilityLvlupShort = 216, // 施設レベルアップ(短い)
    MissionButton = 217, // ミッションボタン押下
    Present = 218, // プレゼント
    FailCure = 219,    //「フレ失敗」SE
    LoveGaugeMax = 220,    //フレゲージが満タン時SE
    Cure = 221,    //キュア音SE
    Specialities = 222,    //得意分野(get)
    Thunder = 223, // 雷SE
    SkillLevelUp = 224, // スキルレベルアップ
    Metal = 225, // 金属SE
    Explosion = 226, // 爆発SE
    CarChase = 227, // カーチェイス
    Cry = 228, // 悲鳴（女）

    /// <summary>
    /// 230 onward are the battle sounds.
    /// </summary>
    BpGet = 229, // 部活ポイント獲得SE

    // バトル
    Land = 230, // 落下音
    SpecialAttack = 231, // 必殺技ボイス
    BossCutin = 232, // カットイン音
    StoneBreak = 233, // 岩破壊音
    ExplosionBomb = 234, // 爆発音(BOMB)
    ExplosionBombLoop = 235, // 爆発音(ループ)
    ExplosionLarge = 236, // 爆発音(大)
    Show = 237, // ダイスが出る音  
    Fall = 238, // 落下音
    GaugeUpRepeat = 239, // ゲージアップ
    BossDamegeRepeat = 240, // ボスのダメージリピート
    AttackFail = 241, // 攻撃失敗
    Fly = 242, // 飛ぶ音
    HeartNormal = 243, // 通常のハート
    HeartBig = 244, // 大のハート
    HeartRainbow = 245, // ふれあいカードGETで出るハート
    /// <summary>
    /// 246–249 are the cycling game sounds.
    /// </summary>
    CyclingJump = 246, // 自転車ゲーム ジャンプ
    CyclingDamage = 247, // 自転車ゲーム 失敗
    StartGoal = 248, // 自転車ゲーム スタートゴール
    CyclingBike = 249, // 自転車ゲーム　漕いでる音
    HeartLoop = 250, // ハート音ループ
    OKShort = 251, // 短いOK音
    /// <summary>
    /// 254–261 are the dungeon sounds.
    /// </summary>
    DungeonClear  = 254, // ダンジョン宝箱クリアジングル
    DungeonOpenBox = 255, // ダンジョン宝箱オープン音
    DungeonDropBox = 256, // ダンジョン宝箱ドロップ休
    DungeonWarning = 257, // ダンジョン体力残り半分" SE
    DungeonGameOver = 258, // ダンジョンゲームオーバー
    DungeonLevelUp = 259, // ダンジョンレベルアップ
    DungeonStart = 260, // ダンジョンゲームスタートの音
    DungeonDragonHowl = 261, // ダンジョン　火でドン
    DungeonBossFall = 236, // ダンジョン　ボス落下
    /// <summary>
    /// 301 starts a separate range. The collaboration sounds start at 1001.
    /// </summary>
    InterleagueCheer = 301, // 対抗戦応援テロップの応援ボイス

    // コラボ
    KunioSpecialBall = 1001

}
