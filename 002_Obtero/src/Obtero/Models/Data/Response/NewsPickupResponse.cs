/*
 * Holds one page of the top banner news. It has the same shape as the news list reply: the
 * entries, a pager and all news ids. pager and newsIds sit behind virtual properties with private
 * backing fields so the type satisfies WithPageEntity.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>トップバナー一覧取得API返却データ</summary>
    [Serializable] public class NewsPickupResponse : AbstractEntity, WithPageEntity
    {
        /// <summary>
        /// Backing field for the pager property. It remains null when no pager key arrives.
        /// </summary>
        private PagerData _pager;
        private List<int> _newsIds;

        /// <summary>お知らせ情報</summary>
        [JsonProperty("news_list")]
        public List<NewsMinimumData> newsList;

        /// <summary>ページャ情報</summary>
        [JsonProperty("pager")]
        public virtual PagerData pager
        {
            get { return this._pager; }
            set { this._pager = value; }
        }
        /// <summary>NEWSID群</summary>
        [JsonProperty("news_ids")]
        public virtual List<int> newsIds
        {
            get { return this._newsIds; }
            set { this._newsIds = value; }
        }
    }
}
