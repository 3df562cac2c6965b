/*
 * Declares the my-page and app-review operations. MyPage sends the OS type and a news pop-up flag
 * and gets back a whole MyPageResponse. Review sends a numeric point and receives a url string,
 * and ReviewTapStore has no inputs and no payload.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public abstract class MyPageServiceGenerated : AbstractService
    {
        public delegate void OnSuccessMyPage(
            MyPageResponse content
        );

        /// <summary>
        /// The url is the only data Review returns, so the caller decides what to do with it.
        /// </summary>
        public delegate void OnSuccessReview(
            string url
        );

        public delegate void OnSuccessReviewTapStore();
        /// <summary>
        /// isTodayNewsPopUp goes up with the OS type on every my-page request.
        /// </summary>
        public abstract void MyPage(
            Const.OSType osType,
            bool isTodayNewsPopUp,
            MyPageServiceGenerated.OnSuccessMyPage onSuccess,
            OnFailure onFailure
        );

        public abstract void Review(
            int point,
            MyPageServiceGenerated.OnSuccessReview onSuccess,
            OnFailure onFailure
        );

        public abstract void ReviewTapStore(
            MyPageServiceGenerated.OnSuccessReviewTapStore onSuccess,
            OnFailure onFailure
        );


        protected MyPageServiceGenerated()
        {

        }

        public static MyPageService New()
        {
            return new MyPageService();
        }
    }
}
