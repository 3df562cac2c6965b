//
// サービスクラス。コードが生成されています。
// .templates/service.cs.twig から生成されました。
//
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public partial class NewsServiceGenerated : AbstractService
    {
        /// <summary>
        /// Base version with no caching: sends since_id and is_pickup (as 1 or 0) only when they
        /// have values, always adds platform_type, and is overridden by NewsService.
        /// </summary>
        public virtual void List(System.Nullable<int> sinceId, System.Nullable<bool> isPickup, OnSuccessList onSuccess, OnFailure onFailure)
        {
            var request = new NewsListRequest();
            if(sinceId != null)
            {
                request.parameters.Add("since_id", sinceId.Value);
            }
            if(isPickup != null)
            {
                request.parameters.Add("is_pickup", isPickup.Value? 1: 0);
            }
            request.parameters.Add("platform_type", (int)Config.PlatformType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<NewsListResponse>();
                    // ConvertAll builds a new list of the same length in the same order; nothing
                    // is stored locally or in MyUserData.
                    onSuccess(response.newsList.ConvertAll(news => new NewsItemData(news)));
                }
                else
                {
                    // A failed request hands its metadata to onFailure unchanged, and no success
                    // callback runs.
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends the whole id list as one news_ids parameter along with platform_type, then
        /// converts the returned items the same way as List.
        /// </summary>
        public virtual void Pickup(List<int> newsIds, OnSuccessPickup onSuccess, OnFailure onFailure)
        {
            var request = new NewsPickupRequest();
            request.parameters.Add("news_ids", newsIds);
            request.parameters.Add("platform_type", (int)Config.PlatformType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<NewsPickupResponse>();
                    onSuccess(response.newsList.ConvertAll(news => new NewsItemData(news)));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends news_id and wraps the single returned item in a NewsItemData.
        /// </summary>
        public virtual void Detail(int newsId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            var request = new NewsDetailRequest();
            request.parameters.Add("news_id", newsId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var response = metadata.backendResult.responseObject.GetContent<NewsDetailResponse>();
                    onSuccess(new NewsItemData(response.news));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Success callback types: the list and pickup callbacks take converted news lists, and the
        /// detail callback takes one item.
        /// </summary>
        public delegate void OnSuccessList(List<NewsItemData> newsList);
        public delegate void OnSuccessPickup(List<NewsItemData> newsList);
        public delegate void OnSuccessDetail(NewsItemData news);
    }
}
