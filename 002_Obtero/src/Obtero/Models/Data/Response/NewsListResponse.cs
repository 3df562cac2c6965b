/*
 * Holds one page of the news list, together with the pager data and the full set of news ids. The
 * pager and newsIds members are virtual properties over private fields so the type can act as a
 * WithPageEntity, while newsList stays a plain public field.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>お知らせ一覧取得API返却データ</summary>
    [Serializable] public class NewsListResponse : AbstractEntity, WithPageEntity
    {
        /// <summary>
        /// Backing field for pager. It stays null when the JSON has no pager key.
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
