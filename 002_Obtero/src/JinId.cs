/// <summary>
/// <see cref="SoundDataBase_JIN"/>に登録されているボイスID.
/// </summary>
public enum JinId {
    /// <summary>
    /// Numbers are explicit, with gaps at 4 and 8; a new member given no number takes its
    /// predecessor plus one.
    /// </summary>
    CollectionResultFanfare = 1,

    PlayerRankUp = 2,
    PracticeCompleted = 3,

    GameWin = 5,
    GameLose = 6,
    GameDraw = 7,
    GachaItemGet = 9,
    TrainingItem = 10,
}
