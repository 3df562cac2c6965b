/*
 * Holds one friendship episode read from JSON and looks up related master data. The theme name,
 * the previous episode and the next episode are all resolved through MasterDataManager from
 * friendshipEpisodeThemeId, so master data must be loaded before these calls. Moving between
 * episodes takes the list for the same theme and asks DataUtil.Find for the entry at a signed
 * offset from this one.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class FriendshipEpisodeData : AbstractEntity, IdentifiableEntity, SortOrderEntity
    {
        private int _id;
        private int? _sortOrder;

        // お題ID
        [JsonProperty("friendship_episode_theme_id")]
        public int friendshipEpisodeThemeId;

        // タイトル
        [JsonProperty("title")]
        public string title;

        // リーグID
        [JsonProperty("league_id")]
        public int? leagueId;

        // チーム名
        [JsonProperty("team_name")]
        public string teamName;

        // お題投稿者名
        [JsonProperty("contributor_name")]
        public string contributorName;

        #region コンストラクタ
        public FriendshipEpisodeData()
        {
        }
        #endregion

        public string GetThemeName()
        {
            // A theme id with no master entry yields null here rather than an exception.
            FriendshipEpisodeThemeData friendshipEpisodeTheme = MasterDataManager.GetFriendshipEpisodeTheme(this.friendshipEpisodeThemeId);
            return friendshipEpisodeTheme != null ? friendshipEpisodeTheme.name : null;
        }

        /// <summary>
        /// 同じお題の次のエピソードを取得する
        /// </summary>
        /// <returns></returns>
        public FriendshipEpisodeData GetNextFriendshipEpisode()
        {
            return this.GetOffsetFriendshipEpisode(1);
        }

        /// <summary>
        /// 同じお題の前のエピソードを取得する
        /// </summary>
        /// <returns></returns>
        public FriendshipEpisodeData GetPrevFriendshipEpisode()
        {
            return this.GetOffsetFriendshipEpisode(-1);
        }
        /// <summary>
        /// An offset of +1 gives the next episode and -1 the previous one, searched within the list
        /// for this episode's own theme.
        /// </summary>
        private FriendshipEpisodeData GetOffsetFriendshipEpisode(int offset)
        {
            List<FriendshipEpisodeData> friendshipEpisodes = MasterDataManager.GetFriendshipEpisodes(this.friendshipEpisodeThemeId);
            FriendshipEpisodeData data = DataUtil.Find(this, offset, friendshipEpisodes, false);
            // A lookup that finds nothing, or that lands on this same instance, is reported as
            // null, so callers can treat null as "no neighbour in that direction".
            if(data != null && data != this)
            {
                return data;
            }

            return null;
        }

        #region IdentifiableEntity
        /// <summary>
        /// id and sortOrder are properties over private fields so they satisfy IdentifiableEntity
        /// and SortOrderEntity while still mapping to the id and sort_order JSON keys.
        /// </summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion // IdentifiableEntity

        #region SortOrderEntity
        [JsonProperty("sort_order")]
        public virtual int? sortOrder {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        #endregion // SortOrderEntity
    }
}
