/*
 * Wraps one mail in its large form, read from the user_mail key.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailDetailResponse : AbstractEntity {
		
		[JsonProperty("user_mail")]	
		public UserMailLargeData userMail;
		
	}
}
