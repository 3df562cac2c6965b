using System;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0157 タッチデバイスのローカルPushスケジュールマスタ/DETAIL/
	/// 対応テーブル名:php_obtero.local_push_schedules_large
	/// 対応Model名:Obtero.Models.LocalPushScheduleLargeData</summary>
	[Serializable]
	public class LocalPushScheduleLargeData : AbstractEntity
	{
		/// <summary>
		/// 通達する日時。GMT
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("execute_at")]
		public DateTime executeAt;
		/// <summary>
		/// Push通知のメッセージ
		/// </summary>
		[JsonProperty("message")]
		public string message;
		/// <summary>
		/// 通知メッセージ種別
		/// </summary>
		[JsonProperty("push_notification_message_type")]
		public int pushNotificationMessageType;
		/// <summary>
		/// ローカルPush通知カテゴリ
		/// </summary>
		[JsonProperty("push_notification_message_category")]
		public int pushNotificationMessageCategory;
		
	
		

		/// <summary>
		/// 体力全回復通知の設定ID
		/// </summary>
		public const string kPhysicalNotificationTypeId = "4001";
		/// <summary>
		/// キューティー情緒不安定通知の設定ID
		/// </summary>
		public const string kCutieConditionNotificationTypeId = "4002";
		/// <summary>
		/// キューティー全回復通知の設定ID
		/// </summary>
		public const string kCutieCompleteNotificationTypeId = "4003";
		
	}
}
