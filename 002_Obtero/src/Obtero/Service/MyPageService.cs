/*
 * Fetches the my-page data and sends two small actions to the server. Each call goes through
 * ApplicationLogic.Instance.Execute with a callback that calls onSuccess or onFailure according to
 * metadata.isSuccess. The my-page reply is written into MyUserData, and its season into the master
 * data, by SetMyPage before onSuccess runs, so the caller's callback already sees the new values.
 * The service keeps no state of its own, and the other two calls only pass the reply's fields on.
 */
using System;
using System.Collections.Generic;

using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class MyPageService : MyPageServiceGenerated
    {
        /// <summary>
        /// The user's state that my page brings up to date is kept in MyUserData (and the season in
        /// the master data), so the other scenes read it from there.
        /// </summary>
        private void SetMyPage(MyPageResponse response)
        {
            MyUserData data = MyUserData.Instance;
            data.UpdateUserTeamData(response.team);
            data.isUnreadTeamTimeline = response.isUnreadTeamTimeline;
            data.cumulativeLoginDaysCount = response.cumulativeLoginDaysCount;
            data.koshienSpot = response.koshienSpot;
            data.UpdateUserAdVideos(response.userAdVideos);
            // A null season in the reply leaves the season already held by the master data as it
            // is.
            if (response.currentSeason != null)
            {
                MasterDataManager.UpdateSeason(response.currentSeason);
            }
        }

        public override void MyPage(Const.OSType osType, bool isTodayNewsPopUp, MyPageServiceGenerated.OnSuccessMyPage onSuccess, OnFailure onFailure)
        {
            MyPageRequest request = new MyPageRequest();
            request.parameters.Add("os_type", (int)osType);
            // The flag is sent as an int: true becomes 1 and false becomes 0.
            request.parameters.Add("is_today_news_pop_up", isTodayNewsPopUp ? 1 : 0);
            // The platform comes from Config rather than from a parameter, so every my-page call
            // reports the same platform type.
            request.parameters.Add("platform_type", (int)Config.PlatformType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MyPageResponse response = metadata.backendResult.responseObject.GetContent<MyPageResponse>();
                    SetMyPage(response);
                    onSuccess(response);
                }
                else
                {
                    // On failure MyUserData is left untouched and the metadata goes to the caller
                    // as it is.
                    onFailure(metadata);
                }
            });
        }

        public override void Review(int point, MyPageServiceGenerated.OnSuccessReview onSuccess, OnFailure onFailure)
        {
            ReviewRequest request = new ReviewRequest();
            // The point is sent as given, with no range check here; only the store URL from the
            // reply reaches onSuccess.
            request.parameters.Add("point", point);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ReviewResponse response = metadata.backendResult.responseObject.GetContent<ReviewResponse>();
                    onSuccess(response.popUpReviewStoreUrl);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ReviewTapStore(MyPageServiceGenerated.OnSuccessReviewTapStore onSuccess, OnFailure onFailure)
        {
            ReviewTapStoreRequest request = new ReviewTapStoreRequest();
            // The request carries no parameters, and success only signals the caller, with no
            // data.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
