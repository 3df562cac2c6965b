/*
 * Fetches, caches and sends mail through the backend, and wraps raw mail records in MailItemData
 * for callers. List and Pickup first look for the wanted sequence ids in a per-instance cache and
 * contact the server only when some id is missing. Replies from List, Pickup and Detail are
 * upserted into that cache by seqNumber. Paging ranges live in MyUserData.Instance.mailData: List
 * reads them to learn which ids a page covers, and the ranges that come back are written by List
 * (when it has no since value), Pickup and SentList. Sent mail is not cached by this class, so
 * SentList and SentDetail always call the server.
 */
using System;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class MailService : MailServiceGenerated
    {
        //1ページに表示するメールの数
        public static int MAX_MAIL_COUNT = 20;

        //メールのカテゴリータイプ
        public enum Category
        {
            /// <summary>
            /// GetMailsFromCache compares categoryType against (int)All, so this value selects
            /// lookup by global seqNumber instead of by category sequence number.
            /// </summary>
            All = 0,     //全件
            Manager,     //マネージャー
            Avatar,      //アバター
            Other,       //その他
            Sent,        //自分が送ったメール (ローカルで管理してるカテゴリ）
        }

        /// <summary>
        /// Cache shared by List, Pickup and Detail. Entries are found by seqNumber for All and by
        /// categoryType plus categorySeqNumber for other categories. This class replaces or appends
        /// entries but never removes them, and every search is linear.
        /// </summary>
        private List<UserMailMinimumData> _cacheUserMailList = new List<UserMailMinimumData>();

        #region List APIコール
        /// <summary>
        /// メール一覧を渲します。
        /// </summary>
        /// <param name="sinceSeqNumber"></param>
        /// <param name="categoryType"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void List(int? sinceSeqNumber, int categoryType, OnSuccessList onSuccess, OnFailure onFailure)
        {
            //キャッシュから取得
            var ids = MyUserData.Instance.mailData.GetSeqIds((MailService.Category)categoryType, sinceSeqNumber ?? int.MaxValue, MAX_MAIL_COUNT);
            // Ids that are not cached are skipped, so comparing counts detects a partial hit. With
            // 20 ids and 18 cached mails, the whole page is requested again rather than only the
            // two missing ones.
            var mails = GetMailsFromCache(categoryType, ids);
            //キャッシュが全部あれば通信処理スルー
            if (ids.Count > 0 && mails.Count == ids.Count)
            {
                // Reaching here needs every id to be cached. An empty id list (no range known yet,
                // as on the first visit) goes to the server, whose reply sets the ranges.
                onSuccess(CreateMailItemDataList(mails));
            }
            else
            {
                var req = new MailListRequest();
                // With no sinceSeqNumber the call counts as a fresh first page, and the returned
                // ranges replace the stored ones. A paging call with a since value leaves the
                // stored ranges untouched.
                bool setSeqIdFlag = true;
                if (sinceSeqNumber.HasValue)
                {
                    req.parameters.Add("since_seq_number", sinceSeqNumber.Value);
                    setSeqIdFlag = false;
                }
                req.parameters.Add("category_type", categoryType);
                ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        MailListResponse res = metadata.backendResult.responseObject.GetContent<MailListResponse>();
                        //SeqIdの更新は強制リフレッシュ時にしたい
                        if (setSeqIdFlag)
                        {
                            MyUserData.Instance.mailData.SetSeqId(res.firstSeqNumber, res.lastSeqNumber, res.categoryTypeInfoList);
                        }
                        // Returned mails are cached before onSuccess runs, so the next List for
                        // the same ids can be answered from the cache.
                        CacheMails(res.userMails);
                        onSuccess(CreateMailItemDataList(res.userMails));
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                }));
            }
        }
        #endregion

        #region Pickup APIコール
        /// <summary>
        /// 指定したシーケンスIDのメールのマル得告知を受け取る。
        /// または未受け取りのメールのマル得告知を全て受け取る。
        /// </summary>
        /// <param name="seqNumbers"></param>
        /// <param name="categoryType"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void Pickup(List<int> seqNumbers, int categoryType, OnSuccessPickup onSuccess, OnFailure onFailure)
        {
            // Cached mails are matched by the same category rules as in List. An empty seqNumbers
            // list matches trivially (0 == 0), so no request is sent and onSuccess receives an
            // empty list.
            var mails = GetMailsFromCache(categoryType, seqNumbers);
            if (mails.Count == seqNumbers.Count)
            {
                onSuccess(CreateMailItemDataList(mails));
            }
            else
            {
                var req = new MailPickupRequest();
                req.parameters.Add("seq_numbers", seqNumbers);
                req.parameters.Add("category_type", categoryType);
                ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        MailPickupResponse res = metadata.backendResult.responseObject.GetContent<MailPickupResponse>();
                        // Unlike List, a Pickup reply always overwrites the stored ranges.
                        MyUserData.Instance.mailData.SetSeqId(res.firstSeqNumber, res.lastSeqNumber, res.categoryTypeInfoList);
                        CacheMails(res.userMails);
                        onSuccess(CreateMailItemDataList(res.userMails));
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                }));
            }
        }
        #endregion

        #region Detail APIコール
        /// <summary>
        /// メールの詳細情報を取得し、未読だったら開封する
        /// </summary>
        /// <param name="seqNumber"></param>
        /// <param name="categoryType"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void Detail(int seqNumber, int categoryType, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            // Detail does not consult the cache; it always sends a request.
            var req = new MailDetailRequest();
            req.parameters.Add("seq_number", seqNumber);
            req.parameters.Add("category_type", categoryType);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MailDetailResponse res = metadata.backendResult.responseObject.GetContent<MailDetailResponse>();
                    // The detailed record replaces any cached summary with the same seqNumber.
                    // Later cache hits in List or Pickup then return this detailed object.
                    CacheMail(res.userMail);
                    onSuccess(CreateMailItemData(res.userMail, false));
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region Send APIコール
        /// <summary>
        /// 指定したユーザーにメールを送信する。
        /// </summary>
        /// <param name="targetUserId"></param>
        /// <param name="message"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void Send(long targetUserId, string message, OnSuccessSend onSuccess, OnFailure onFailure)
        {
            var req = new MailSendRequest();
            req.parameters.Add("target_user_id", targetUserId);
            // Only the target and the text are sent. Nothing is cached, and onSuccess receives no
            // data.
            req.parameters.Add("message", message);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        //プリミティブなデータをもとにMailItemDataに変換する関数 
        private List<MailItemData> CreateMailItemDataList(List<UserMailMinimumData> mailList, bool isSent = false)
        {
            // Produces one MailItemData per input mail, in the same order, with isSent applied to
            // every entry. An empty input gives an empty list.
            List<MailItemData> mailDataList = new List<MailItemData>();

            foreach (UserMailMinimumData mail in mailList)
            {
                mailDataList.Add(new MailItemData(mail, isSent));
            }

            return mailDataList;
        }
        //詳細メール情報をもとにMailItemDataに変換
        private MailItemData CreateMailItemData(UserMailLargeData detail, bool isSent = false)
        {
            return new MailItemData(detail, isSent);
        }

        #region キャッシュメールの取得と保存
        //メールをキャッシュに保存
        private void CacheMails(List<UserMailMinimumData> mailList)
        {
            // Upsert by seqNumber: an existing entry is replaced in place, otherwise the mail is
            // appended. If the input holds two mails with the same seqNumber, the later one wins.
            foreach (UserMailMinimumData mail in mailList)
            {
                int index = _cacheUserMailList.FindIndex((m) =>
                {
                    return (m.seqNumber == mail.seqNumber);
                });
                if (index >= 0)
                {
                    _cacheUserMailList[index] = mail;
                }
                else
                {
                    _cacheUserMailList.Add(mail);
                }
            }
        }

        //詳細メールデータをリストで管理
        private void CacheMail(UserMailLargeData mail)
        {
            // Same upsert as CacheMails, for one detailed mail, keyed only by seqNumber.
            int index = _cacheUserMailList.FindIndex((m) =>
            {
                return (m.seqNumber == mail.seqNumber);
            });
            if (index >= 0)
            {
                _cacheUserMailList[index] = mail;
            }
            else
            {
                _cacheUserMailList.Add(mail);
            }
        }
        #endregion

        #region キャッシュメールの取得
        /// <summary>
        /// Returns the cached mails in the order of ids and skips any id not cached. For All, ids
        /// are global seqNumbers. For another category, such as Manager (1) with ids [5, 6], a hit
        /// needs categoryType 1 and categorySeqNumber 5 or 6.
        /// </summary>
        private List<UserMailMinimumData> GetMailsFromCache(int categoryType, List<int> ids)
        {
            List<UserMailMinimumData> mailList = new List<UserMailMinimumData>();
            //全件アクセス時はmailSeqで検索
            if (categoryType == (int)MailService.Category.All)
            {
                foreach (int id in ids)
                {
                    int index = _cacheUserMailList.FindIndex((m) =>
                    {
                        return (m.seqNumber == id);
                    });
                    if (index >= 0)
                    {
                        mailList.Add(_cacheUserMailList[index]);
                    }
                }
            }
            else
            {
                foreach (int id in ids)
                {
                    int index = _cacheUserMailList.FindIndex((m) =>
                    {
                        return (m.categoryType == categoryType && m.categorySeqNumber == id);
                    });
                    if (index >= 0)
                    {
                        mailList.Add(_cacheUserMailList[index]);
                    }
                }
            }

            return mailList;
        }
        #endregion
        #region SentList APIコール
        /// <summary>
        /// 自分が送ったメール一覧を取得します
        /// </summary>
        /// <param name="sinceSeqNumber"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void SentList(int? sinceSeqNumber, OnSuccessSentList onSuccess, OnFailure onFailure)
        {
            // Sent mail bypasses the cache both ways: nothing is looked up and nothing is stored.
            var req = new MailSentListRequest();
            if (sinceSeqNumber.HasValue)
            {
                req.parameters.Add("since_seq_number", sinceSeqNumber.Value);
            }
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MailSentListResponse res = metadata.backendResult.responseObject.GetContent<MailSentListResponse>();
                    // The send ranges are updated on every successful reply, with or without a
                    // since value, unlike the received ranges in List.
                    MyUserData.Instance.mailData.SetSendSeqId(res.firstSeqNumber, res.lastSeqNumber);
                    onSuccess(CreateMailItemDataList(res.userMails, true));
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region SentDetail APIコール
        /// <summary>
        /// 指定したシーケンス番号の送信済のメール情報を取得する。
        /// </summary>
        /// <param name="seqNumber"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void SentDetail(int seqNumber, OnSuccessSentDetail onSuccess, OnFailure onFailure)
        {
            // Always fetched from the server, and the result is flagged as sent mail.
            var req = new MailSentDetailRequest();
            req.parameters.Add("seq_number", seqNumber);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MailSentDetailResponse res = metadata.backendResult.responseObject.GetContent<MailSentDetailResponse>();
                    onSuccess(CreateMailItemData(res.userMail, true));
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region SeqNumberList APIコール
        /// <summary>
        /// 各カテゴリにおける、最初と最後のシーケンス番号を取得します。
        /// </summary>
        /// <param name="categoryTypes"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailure"></param>
        override public void SeqNumberList(List<int> categoryTypes, OnSuccessSeqNumberList onSuccess, OnFailure onFailure)
        {
            var req = new MailSeqNumberListRequest();
            // The whole list of category types goes as one parameter. The returned range info is
            // passed straight to onSuccess and is not written into mailData here.
            req.parameters.Add("category_types", categoryTypes);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MailSeqNumberListResponse res = metadata.backendResult.responseObject.GetContent<MailSeqNumberListResponse>();
                    onSuccess(res.seqNumberInfoList);
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion
    }

}
