/*
 * One entry in a team timeline, received as JSON. Sender kind, post kind and facial expression
 * arrive as raw ints, and typed getters cast them to enums. The two optional image numbers fall
 * back to a default when absent.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamTimelineLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity
	{

		private long _id;
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 送信するキャラクターの種類
		/// </summary>
		[JsonProperty("character_type")]
		public int characterType;

		/// <summary>
		/// 送信者ID
		/// </summary>
		[JsonProperty("sender_id")]
		public long senderId;

		/// <summary>
		/// チームID
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// 投稿タイプ
		/// </summary>
		[JsonProperty("post_type")]
		public int postType;

		/// <summary>
		/// 投稿ID
		/// </summary>
		[JsonProperty("post_id")]
		public int? postId;

		/// <summary>
		/// メッセージ
		/// </summary>
		[JsonProperty("message")]
		public string message;

		/// <summary>
		/// シーケンス番号
		/// </summary>
		[JsonProperty("seq_number")]
		public long seqNumber;

		/// <summary>
		/// 表情
		/// </summary>
		[JsonProperty("face_type")]
		public int faceType;

		/// <summary>
		/// 背景画像番号
		/// </summary>
		[JsonProperty("background_image_number")]
		public int? backgroundImageNumber;

		/// <summary>
		/// リンクボタン画像番号
		/// </summary>
		[JsonProperty("link_button_image_number")]
		public int? linkButtonImageNumber;

		/// <summary>
		/// リンク
		/// </summary>
		[JsonProperty("link")]
		public string link;

		/// <summary>
		/// 登録日時
		/// </summary>
		private DateTime _createdAt;
		[JsonProperty("created_at")]
		[JsonConverter(typeof(Models.Data.Response.DateTimeConverter))]
		public virtual DateTime createdAt { get { return _createdAt; } set { _createdAt = value; } }

		/// <summary>
		/// 更新日時
		/// </summary>
		private DateTime _updatedAt;
		[JsonProperty("updated_at")]
		[JsonConverter(typeof(Models.Data.Response.DateTimeConverter))]
		public virtual DateTime updatedAt { get { return _updatedAt; } set { _updatedAt = value; } }

		/// <summary>
		/// A plain cast with no range check. An int outside PostType, such as 7, comes back as an
		/// unnamed enum value, so switch statements on the result need a default branch.
		/// </summary>
		public PostType GetPostType()
		{
			return ((PostType)postType);
		}

		public CharacterType GetCharacterType()
		{
			return ((CharacterType)characterType);
		}

		/// <summary>
		/// Casts faceType to the avatar Face enum in the same unchecked way.
		/// </summary>
		public BaseAvatarAnimation.Face GetFaceType()
		{
			return ((BaseAvatarAnimation.Face)faceType);
		}

		/// <summary>
		/// A null backgroundImageNumber yields 1, and a sent value such as 4 is returned as is.
		/// </summary>
		public int GetBackgroundImageNumber()
		{
			return backgroundImageNumber.HasValue ? backgroundImageNumber.Value : 1;
		}

		/// <summary>
		/// The same rule as the background image: null becomes 1.
		/// </summary>
		public int GetLinkButtonImageNumber()
		{
			return linkButtonImageNumber.HasValue ? linkButtonImageNumber.Value : 1;
		}

		/// <summary>
		/// These numeric values must match the characterType integers in the JSON, because
		/// GetCharacterType casts them directly.
		/// </summary>
		public enum CharacterType
		{
			None = 0,
			User = 1,
			Npc = 2,
			Cutie = 3,
		}

		/// <summary>
		/// The values line up with the postType integers that GetPostType casts.
		/// </summary>
		public enum PostType
		{
			None = 0,
			Message = 1,
			Stamp = 2,
			Notice = 3,
		}

	}
}
