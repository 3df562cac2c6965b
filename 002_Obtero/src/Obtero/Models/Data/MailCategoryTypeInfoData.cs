/*
 * Holds the first and last sequence numbers of mail in one inbox category, read from JSON, with
 * the category kept as a raw int. GetCategory converts that int to MailService.Category for
 * callers.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 8024 タッチデバイスの受信箱カテゴリ開閉(ハートを使って、メッセージボックスを開けるモーダル)のメール情報Access {GET}/FULL/LAZY
    /// 対応テーブル名:php_obtero.mail_category_type_info_datas
    /// 対応Model名:Obtero.Models.MailCategoryTypeInfoData</summary>
    [Serializable]
    public class MailCategoryTypeInfoData : AbstractEntity
    {
        /// <summary>
        /// categoryType
        /// </summary>
        [JsonProperty("category_type")]
        public int categoryType;
        /// <summary>
        /// firstSeqNumber
        /// </summary>
        [JsonProperty("first_seq_number")]
        public int firstSeqNumber;
        /// <summary>
        /// lastSeqNumber
        /// </summary>
        [JsonProperty("last_seq_number")]
        public int lastSeqNumber;
        
        public MailService.Category GetCategory()
        {
            // An explicit enum cast does not check membership: an int with no matching Category
            // member still produces a Category value, with no exception.
            return (MailService.Category)categoryType;
        }
    }
}
