/*
 * Serves news lists and details, answering from a per-instance in-memory cache when it can and
 * otherwise asking the server through ApplicationLogic. For plain lists and pickups, the wanted
 * ids are looked up in the cache first, and only a full hit skips the request. Server results are
 * cached by id, their id list is saved in MyUserData's newsData, and items reach callers as
 * NewsItemData.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class NewsService : NewsServiceGenerated
    {
        /// <summary>
        /// Shared by all instances and not readonly, so changing it changes the count that every
        /// later List call hands to GetSeqIds.
        /// </summary>
        public static int MAX_NEWS_COUNT = 20;

        // 通常のデータものキャッシュにいれるとパンクしてしまうので分けた方がいい
        private List<NewsMinimumData> _cacheList = new List<NewsMinimumData>();

        public override void List(System.Nullable<int> sinceId, System.Nullable<bool> isPickup, OnSuccessList onSuccess, OnFailure onFailure)
        {
            // True when isPickup is null or false, so only plain lists try the cache; a pickup
            // list always goes to the server.
            if (!isPickup.HasValue || (isPickup.HasValue && !isPickup.Value))
            {
                // With no sinceId, int.MaxValue is passed in its place, and MAX_NEWS_COUNT (20
                // unless changed) is passed as the count.
                List<int> newsIdList = MyUserData.Instance.newsData.GetSeqIds(sinceId.HasValue ? sinceId.Value : int.MaxValue, MAX_NEWS_COUNT);
                List<NewsMinimumData> cachedNews = GetNewsFromCache(newsIdList);
                
                // GetNewsFromCache skips misses, so equal counts mean every id was found; an empty
                // id list also matches (0 == 0) and succeeds with an empty list and no request.
                if (cachedNews.Count == newsIdList.Count)
                {
                    onSuccess(CreateNewsItemDataList(cachedNews));
                    return;
                }
            }
            
            NewsListRequest request = new NewsListRequest();
            // since_id and is_pickup are sent only when they have values; is_pickup goes as 1 or
            // 0.
            if (sinceId != null)
            {
                request.parameters.Add("since_id", sinceId.Value);
            }
            if (isPickup != null)
            {
                request.parameters.Add("is_pickup", isPickup.Value ? 1 : 0);
            }
            request.parameters.Add("platform_type", (int)Config.PlatformType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    NewsListResponse response = metadata.backendResult.responseObject.GetContent<NewsListResponse>();
                    Cache(response.newsList);
                    // Stores the response's ids in the same newsData object that List reads
                    // through GetSeqIds.
                    MyUserData.Instance.newsData.SetNewsIds(response.newsIds);
                    onSuccess(CreateNewsItemDataList(response.newsList));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Pickup(List<int> newsIds, OnSuccessPickup onSuccess, OnFailure onFailure)
        {
            // Same all-or-nothing check as List: one missing id sends the whole list to the
            // server, and an empty list succeeds at once with no items.
            List<NewsMinimumData> cachedNews = GetNewsFromCache(newsIds);
            if (cachedNews.Count == newsIds.Count)
            {
                onSuccess(CreateNewsItemDataList(cachedNews));
                return;
            }
            NewsPickupRequest request = new NewsPickupRequest();
            request.parameters.Add("news_ids", newsIds);
            request.parameters.Add("platform_type", (int)Config.PlatformType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    NewsPickupResponse response = metadata.backendResult.responseObject.GetContent<NewsPickupResponse>();
                    Cache(response.newsList);
                    MyUserData.Instance.newsData.SetNewsIds(response.newsIds);
                    onSuccess(CreateNewsItemDataList(response.newsList));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        
        /// <summary>
        /// Has no cache lookup, so every call makes a request; the detailed item then replaces any
        /// cached entry with the same id.
        /// </summary>
        public override void Detail(int newsId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
			NewsDetailRequest request = new NewsDetailRequest();
			request.parameters.Add("news_id", newsId);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			{
				if (metadata.isSuccess)
				{
					NewsDetailResponse response = metadata.backendResult.responseObject.GetContent<NewsDetailResponse>();
					Cache(response.news);
					onSuccess(CreateNewsItemData(response.news));
				}
				else
				{
					onFailure(metadata);
				}
			});
        }
        
        /// <summary>
        /// Wraps each item in a NewsItemData in input order; an empty input gives an empty list.
        /// </summary>
        protected List<NewsItemData> CreateNewsItemDataList(List<NewsMinimumData> newsList)
        {
            List<NewsItemData> newsItemList = new List<NewsItemData>();
            foreach (var news in newsList)
            {
                newsItemList.Add(new NewsItemData(news));
            }
            return newsItemList;
        }
        
        protected NewsItemData CreateNewsItemData(NewsLargeData detail)
        {
            return new NewsItemData(detail);
        }
        
        /// <summary>
        /// Upserts by id with a linear FindIndex per item, so the cache holds at most one entry per
        /// id and the newest data wins.
        /// </summary>
        private void Cache(List<NewsMinimumData> newsList)
        {
            foreach (var news in newsList)
            {
                int index = _cacheList.FindIndex(m => m.id == news.id);
                if (index >= 0)
                {
                    _cacheList[index] = news;
                }
                else
                {
                    _cacheList.Add(news);    
                }
            }
        }

        private void Cache(NewsLargeData news)
        {
            int index = _cacheList.FindIndex(m => m.id == news.id);
            if (index >= 0)
            {
                _cacheList[index] = news;
            }
            else
            {
                _cacheList.Add(news);
            }
        }

        /// <summary>
        /// Returns cached items in the order of ids and leaves out ids that are not cached, so the
        /// result can be shorter than the input.
        /// </summary>
        private List<NewsMinimumData> GetNewsFromCache(List<int> ids)
        {
            List<NewsMinimumData> list = new List<NewsMinimumData>();
            foreach (var id in ids)
            {
                int index = _cacheList.FindIndex(m => m.id == id);
                if (index >= 0)
                {
                    list.Add(_cacheList[index]);
                }
            }
            return list;
        }
        
    }
}
