/*
 * Keys for values saved in Unity PlayerPrefs, covering login token, world, uuid and session, audio
 * volumes, push update state, practice alerts and selection, list tabs, sort and position choices,
 * help and display flags, and tutorial progress. Every key except the three ns_ ones starts with
 * kwt_.
 */
namespace Obtero.Common
{
    /// <summary>
    /// 永続化する際の PlayerPrefs のキー
    /// </summary>
    public static class PlayerPrefsKey
    {
        /// <summary>
        /// PlayerPrefs looks values up by these exact strings, so changing one leaves the value
        /// saved under the old string unread.
        /// </summary>
        public const string TOKEN = "kwt_token";
        public const string WORLD = "kwt_world";
        public const string UUID = "kwt_uuid";
        public const string SESSION = "kwt_session";
        public const string GOOGLE_PLUS_AUTO_AUTHENTICATION = "kwt_google_plus_auto_authentication";
        public const string KOSHIEN = "kwt_shown_koshien";

        // local settings
        public const string BGM_VOLUME = "kwt_bgm_volume";
        /// <summary>
        /// Each audio channel has its own key, so each volume is saved and restored on its own.
        /// </summary>
        public const string SE_VOLUME = "kwt_se_volume";
        public const string VOICE_VOLUME = "kwt_voice_volume";
        public const string PUSH_LIBRARY_UPDATED = "kwt_push_library_updated";
        public const string LOCAL_PUSH_UPDATED_AT = "kwt_local_push_updated_at";

        // practice
        public const string PRACTICE_ALERT_CHECKED_ID_GROWTH_LOCK_MAX = "kwt_practice_alert_checked_id_growth_lock_max";
        public const string PRACTICE_ALERT_CHECKED_ID_PLAYER_MAX = "kwt_practice_alert_checked_id_player_max";
        public const string PRACTICE_PLAYER_ID = "kwt_practice_player_id";

        // game item
        public const string PRACTICE_GAME_ITEM_TAB_INDEX = "kwt_practice_game_item_list_tab_index";
        public const string DRAW_GACHA_POSITION_TYPE = "kwt_draw_gacha_position_type";

        /// <summary>
        /// These three keys use an ns_ prefix instead of kwt_.
        /// </summary>
        public const string NS_RATING_FIVE = "ns_rating_five";

        public const string NS_VIP_TIME = "ns_vip_time";
        public const string NS_VIP_STATUS = "ns_vip_status";

        public const string LOCKER_CABINET_HELP_CHECKED = "kwt_locker_cabinet_help_locked";

        public const string MISSION_BULK_RECEIVE_HELP_CHECKED = "kwt_mission_bulk_receive_help_checked";

        public const string CUTIE_SKILL_BOOK_POSITION_TYPE = "kwt_cutie_skill_book_position_type";

        public const string CUTIE_AWAKING_DISPLAYED_IDS = "kwt_cutie_awaking_displayed_ids";
        /// <summary>
        /// Sort type and sort order are saved under two keys, so each is restored separately.
        /// </summary>
        public const string CUTIE_TOP_ITEM_LIST_SORT_TYPE = "kwt_cutie_top_item_list_sort_type";
        public const string CUTIE_TOP_ITEM_LIST_SORT_ORDER = "kwt_cutie_top_item_list_sort_order";

        public const string TUTORIAL_PASSED_GAME = "kwt_tutorial_passed_game";

        public const string PRACTICE_GAME_ITEM_MULTI_SELECTION_EVENT = "kwt_game_item_multi_selection_event";
    }
}
