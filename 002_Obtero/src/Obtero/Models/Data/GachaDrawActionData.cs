/*
 * Plain JSON record for an action tied to a gacha by gachaId. It holds the count at which the
 * action triggers, plus the notify message and note text. Only id is a property, to satisfy
 * IdentifiableEntity.
 */
using System;

using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaDrawActionData : AbstractEntity, IdentifiableEntity
	{
		private int _id;

		// ガチャID
		[JsonProperty("gacha_id")]
		public int gachaId;

		// アクション名
		[JsonProperty("name")]
		public string name;

		// アクション発生回数
		[JsonProperty("trigger_action_count")]
		public int triggerActionCount;

		// アクション発生時のメッセージ
		[JsonProperty("notify_message")]
		public string notifyMessage;

		// 通知管理メモ
		[JsonProperty("notify_note")]
		public string notifyNote;

		#region コンストラクタ
		public GachaDrawActionData()
		{
		}
		#endregion

		#region IdentifiableEntity
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		#endregion // IdentifiableEntity
	}
}
