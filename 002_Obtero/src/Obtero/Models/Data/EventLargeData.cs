/*
 * Maps the master row of an event and hangs lookups off it. Terms, daily phases and items are
 * fetched from MasterDataManager by the event id on each access, and nothing is cached on the
 * instance. The time-based helpers compare against DateTimeUtil.Now, so their results change as
 * time passes. GetOpenTermsTimes spreads a start and end across the open terms and falls back to
 * the event's own times when there are none. GetOpenTermData uses the event's endAt to choose
 * between the current open term and the open term that ends latest.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>
    /// isShowGround and useAssetbundle are read through BoolConverter. id and the two times sit
    /// behind virtual properties for IdentifiableEntity and TermEntity.
    /// </summary>
    [Serializable]
    public class EventLargeData : AbstractEntity, IdentifiableEntity, TermEntity
    {
        private int _id;
        private DateTime _startAt;
        private DateTime _endAt;
        /// <summary>名前</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>種別</summary>
        [JsonProperty("type")]
        public Const.EventType type;

        /// <summary>event_page_cutinの背景を表示するかどうかのフラグ</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_show_ground")]
        public bool isShowGround;

        /// <summary>アセットバンドルを使用するフラグ。エリア設定読み下げ利用</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("use_assetbundle")]
        public bool useAssetbundle;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>開始日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("start_at")]
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }

        /// <summary>終了日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
#region extend

        public List<EventTermLargeData> terms {
            get {
                return MasterDataManager.GetEventTerms(this.id);
            }
        }

        /// <summary>
        /// The first term for which TermExt.IsOpen holds, or null when none does, because List.Find
        /// returns the default value when nothing matches.
        /// </summary>
        public EventTermLargeData term {
            get {
                return this.terms.Find(TermExt.IsOpen);
            }
        }

        public List<EventDailyPhaseLargeData> phases {
            get {
                return MasterDataManager.GetEventDailyPhases(this.id);
            }
        }

        public List<EventItemLargeData> eventItems {
            get {
                return MasterDataManager.GetEventItems(this.id);
            }
        }

        public EventItemLargeData GetEventCheerItem() {
            return MasterDataManager.GetEventCheerItem(this.id);
        }

        /// <summary>公開期間マスタの期間内データを取得</summary>
        public List<EventTermLargeData> GetOpenTerms()
        {
            return MasterDataManager.GetEventTerms(this.id, EventTermLargeData.TermType.Open);
        }

        /// <summary>イベントの開始と終了時刻を公開（最小〜最大）期間のうちで設定</summary>
        public void GetOpenTermsTimes(ref DateTime refStartAt, ref DateTime refEndAt)
        {
            List<EventTermLargeData> terms = GetOpenTerms();
            // A null list leaves both ref arguments exactly as the caller passed them.
            if (terms == null) { return; }

            refStartAt = Beltelio.Util.DateTimeUtil.Now;
            refEndAt = Beltelio.Util.DateTimeUtil.Now;

            // Takes the earliest start and the latest end over all open terms, even when they come
            // from different terms. Example: terms 10:00–12:00 and 09:00–11:00 give 09:00–12:00.
            if (terms.Count > 0)
            {
                refStartAt = terms[0].startAt;
                refEndAt = terms[0].endAt;

                foreach (EventTermLargeData term in terms)
                {
                    if (term.startAt < refStartAt)
                    {
                        refStartAt = term.startAt;
                    }
                    if (term.endAt > refEndAt)
                    {
                        refEndAt = term.endAt;
                    }
                }
            }
            else
            {
                // data is not read.
                refStartAt = this.startAt;
                refEndAt = this.endAt;
            }
        }

        /// <summary>
        /// Only startAt is compared, so phases that have already ended are included, and a phase
        /// starting exactly now counts.
        /// </summary>
        public List<EventDailyPhaseLargeData> GetCurrentOrPastPhases()
        {
            return phases.FindAll(m => m.startAt <= Beltelio.Util.DateTimeUtil.Now);
        }

        /// <summary>現在公開中もしくは、次に公開される公開期間マスタデータを取得</summary>
        public EventTermLargeData GetOpenTermData()
        {
            // Until the event's endAt has passed, the result is the term property, which may be
            // null when no term is open.
            if (Beltelio.Util.DateTimeUtil.Now <= endAt) {
                return term;
            }
            
            // After the event has ended, this picks the Open-type term with the latest endAt. On
            // equal endAt the earlier term in the list is kept, because the comparison is strict.
            // With no Open terms the result is null.
            EventTermLargeData terminateTerm = null;
            foreach (EventTermLargeData term in this.terms) {
                if (term.termType != EventTermLargeData.TermType.Open) {
                    continue;
                }
                if (terminateTerm == null) {
                    terminateTerm = term;
                }
                else if (terminateTerm.endAt < term.endAt) {
                    terminateTerm = term;
                }
            }
            return terminateTerm;
        }
#endregion
    }
}
