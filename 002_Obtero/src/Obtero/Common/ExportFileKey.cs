/*
 * String keys under which game data is persisted and read back: mail items, read news, game data,
 * per-mode progress, tutorial, explanation board, obtained items, event and mission records, and
 * game item settings. Each value is the name the data is stored under, so changing a value means
 * data stored under the old string is no longer found.
 */
namespace Obtero.Common
{
    /// <summary>
    /// 永続化する際のキー
    /// </summary>
    public static class ExportFileKey
    {
        public const string MAIL_ITEM = "mailItem";
        public const string NEWS_READ = "newsRead";
        public const string GAME_DATA = "gameData";

        /// <summary>
        /// Each game mode below has a State key and an Initial key with distinct values; giving two
        /// keys the same value would make them read and write the same stored entry.
        /// </summary>
        public const string PRACTICE_STATE = "practiceState";
        public const string PRACTICE_INITIAL = "practiceInitial";

        public const string MINIGAME_STATE = "minigameState";
        public const string MINIGAME_INITIAL = "minigameInitial";

        public const string FISHING_STATE = "fishingState";
        public const string FISHING_INITIAL = "fishingInitial";

        public const string TEAM_SHOWDOWN_STATE = "teamShowdownState";
        public const string TEAM_SHOWDOWN_INITIAL = "teamShowdownInitial";

        public const string CORPS_STATE = "corpsState";
        public const string CORPS_INITIAL = "corpsInitial";

        public const string DUEL_STATE = "duelState";
        public const string DUEL_INITIAL = "duelInitial";

        public const string CYCLING_STATE = "cyclingState";
        public const string CYCLING_INITIAL = "cyclingInitial";

        public const string METEOR_STATE = "meteorState";
        public const string METEOR_INITIAL = "meteorInitial";

        public const string DUNGEON_STATE = "dungeonState";
        public const string DUNGEON_INITIAL = "dungeonInitial";

        public const string TUTORIAL_GAME = "tutorialGame";

        public const string EXPLANATION_BOARD = "explanationBoard";

        public const string GOT_ITEMS = "gotItems";

        public const string EVENT_READ_DATA = "eventReadData";
        public const string EVENT_CUT_IN_READ_DATA = "eventCutInReadData";

        public const string MISSION_DATA = "missionData";
        public const string MISSION_COMPLETED_DATA = "missionCompletedData";
        public const string MISSION_NEIGHBOR_DATA = "missionNeighborData";

        /// <summary>
        /// Format with three placeholders and no separators between them; formatting it with "A",
        /// "B" and "equip" yields "ABequipSettingDict", so the segment values below only form
        /// distinct keys when the other arguments match.
        /// </summary>
        public const string GAME_ITEM_SETTING_KEY_FORMAT = "{0}{1}{2}SettingDict";
        public const string GAME_ITEM_SETTING_KEY_EQUIP = "equip";
        public const string GAME_ITEM_SETTING_KEY_SHOP_SELL = "shopSell";
        public const string GAME_ITEM_SETTING_KEY_PRACTICE = "practice";
        public const string GAME_ITEM_SETTING_KEY_TRAINING_ROOM = "trainingRoom";

        public const string PRACTICE_GAME_ITEM_MULTI_SELECTION = "practiceGameItemMultiSelection";
    }
}
