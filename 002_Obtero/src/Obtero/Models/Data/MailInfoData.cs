using System;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 8023 タッチデバイスの受信箱開閉(ハートを使って、メッセージボックスを開けるモーダル)のメール情報Access {GET}/FULL/LAZY
	/// 対応テーブル名:php_obtero.mail_info_datas
	/// 対応Model名:Obtero.Models.MailInfoData</summary>
	[Serializable]
	public class MailInfoData : AbstractEntity
	{
		/// <summary>
		/// 送られたメールのseq_number 最大値
		/// </summary>
		[JsonProperty("last_seq_number")]
		public int lastSeqNumber;
		/// <summary>
		/// 送られたメール seq_number 最小値
		/// </summary>
		[JsonProperty("first_seq_number")]
		public int firstSeqNumber;
	}
}
