/*
 * Holds one sent mail in large form, taken from user_mail as in MailDetailResponse.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailSentDetailResponse : AbstractEntity {
		
		[JsonProperty("user_mail")]	
		public UserMailLargeData userMail;
		
	}
}
