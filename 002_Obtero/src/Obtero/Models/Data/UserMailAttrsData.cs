/*
 * Holds a mail's optional avatar id from the avatar_id JSON key; it stays null when no value is
 * given.
 */
#pragma warning disable 0414
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]	
	public class UserMailAttrsData : AbstractEntity
	{
		#region プロパティ
		[JsonProperty("avatar_id")]
		public int? avatarId;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public  UserMailAttrsData()
		 : base() {}
		
	}
}
