/*
 * Fetches footer data from the backend and copies it into MyUserData for the footer and other
 * shared screens. It also sets MyUserData's polling interval from a response header, keeping the
 * interval at 30 seconds or more.
 */
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    /// <summary>
    /// フッター情報を取得
    /// </summary>
    public class FooterService : FooterServiceGenerated
    {
        /// <summary>
        /// フッター情報を取る間隔を取得するためのキー
        /// </summary>
        public const string FooterInfoIntervalKey = "X-OBTERO-FOOTER-INFO-INTERVAL-SECONDS";

        /// <summary>
        /// フッター情報を取得
        /// </summary>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public override void FooterInfo(OnSuccessFooterInfo onSuccess, OnFailure onFailure)
        {
            // The request has no parameters and runs with BackendOption.DontCallOnRequest.
            // onSuccess is called only after SetFooterInfo has written the data.
            FooterInfoRequest request = new FooterInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    FooterInfoResponse content = metadata.backendResult.responseObject.GetContent<FooterInfoResponse>();
                    this.SetFooterInfo(content, metadata.backendResult.GetResponseHeader(FooterInfoIntervalKey));
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }, BackendOption.DontCallOnRequest);
        }

        /// <summary>
        /// 情報をセットする
        /// </summary>
        /// <param name="content">通信結果のコンテンツ</param>
        /// <param name="timeIntervalString">取得レスポンスヘッダに記されていた X-OBTERO-FOOTER-INFO-INTERVAL-SECONDS の値</param>
        public void SetFooterInfo(FooterInfoResponse content, string timeIntervalString)
        {
            // Each field is overwritten from the response on every successful fetch.
            MyUserData data = MyUserData.Instance;
            data.nextGame = content.nextGame; // 次の試合情報
            data.giftCount = content.gift;
            data.teamBand = content.teamBand;
            data.teamEventCheers = content.teamEventCheers;
            data.isExistUnreadCollectionWishlist = content.isExistUnreadCollectionWishlist; // ウィッシュリストの未読有無
            data.mainPlayer.stamina = content.playerStamina;
            data.teamEventFeverPoint = content.teamEventFeverPoint;
            data.userMissionProgresses = content.userMissionProgresses; // ミッション
            // A missing offer league value is stored as 0.
            data.farmOfferLeagueId = content.hasOfferLeague.HasValue ? content.hasOfferLeague.Value : 0;

            // giftCount is assigned even when the gift is null, but hasGift is updated only when
            // gift data is present.
            if (content.gift != null)
            {
                data.hasGift = content.gift.hasGift;
            }

            // The schedule status is copied only when a game list response has already been
            // loaded.
            if (data.gameListResponse != null)
            {
                data.gameListResponse.scheduleStatus = content.scheduleStatus;
            }

            // 取得レスポンスヘッダから FooterInfo を取る間隔が取得できたら
            // ポーリング間隔時間のオーバーライドを行う
            if (timeIntervalString != null)
            {
                // A header of "60" sets 60 seconds, while "20" is below 30 and leaves the previous
                // interval. Without the header the interval becomes 30.
                int timeInterval = int.Parse(timeIntervalString);
                if (timeInterval >= 30f)
                {
                    // N秒ごとにポーリングしないようにする(ソーシャル機能の負荷軽減)
                    data.pollingTimeInterval = timeInterval;
                }
            }
            else
            {
                // 万が一ヘッダに X-OBTERO-FOOTER-INFO-INTERVAL-SECONDS の値がなかったとしても
                // 負荷低減かけるために 30 は必ずポーリング間隔時間に入れる
                data.pollingTimeInterval = 30f;
            }
        }
    }
}
