/*
 * Has the same members and keys as MailListResponse: minimum mail entries, category type info and
 * first and last sequence numbers. Those numbers sit behind virtual properties over
 * _firstSeqNumber and _lastSeqNumber and read 0 when absent.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailPickupResponse : AbstractEntity {
		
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
