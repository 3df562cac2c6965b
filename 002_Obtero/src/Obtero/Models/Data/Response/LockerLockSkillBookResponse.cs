/*
 * Holds a skill book lock result: the long user_skill_book_id and a status flag read through
 * BoolConverter.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerLockSkillBookResponse : AbstractEntity {
		
		[JsonProperty("user_skill_book_id")]
		public long userSkillBookId;
		
		[JsonConverter(typeof(BoolConverter)),JsonProperty("status")]
		public bool status;
		
	}
}
