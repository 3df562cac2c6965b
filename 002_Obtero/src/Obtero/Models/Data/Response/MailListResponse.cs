/*
 * Holds a list of mails in minimum form, category type info, and the first and last sequence
 * numbers. The two sequence numbers are virtual int properties over private fields and default to
 * 0 if missing. Its members and keys match MailPickupResponse.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailListResponse : AbstractEntity {
		
		[JsonProperty("user_mails")]	
		public List<UserMailMinimumData> userMails;
		
		[JsonProperty("category_type_info_list")]	
		public List<MailCategoryTypeInfoData> categoryTypeInfoList;
		
		private int _lastSeqNumber;
		[JsonProperty("last_seq_number")]
		public virtual int lastSeqNumber {
			get { return _lastSeqNumber;}
			set { _lastSeqNumber = value; }
		}
		
		private int _firstSeqNumber;
		[JsonProperty("first_seq_number")]
		public virtual int firstSeqNumber {
			get { return _firstSeqNumber;}
			set { _firstSeqNumber = value; }
		}
		
	}
}
