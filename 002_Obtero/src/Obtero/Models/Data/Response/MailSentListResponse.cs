/*
 * Holds the sent mail list. It is like MailListResponse but has no category info, only the minimum
 * mail entries and the virtual first and last sequence number properties, which read 0 when their
 * keys are missing.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailSentListResponse : AbstractEntity {
		
		[JsonProperty("user_mails")]	
		public List<UserMailMinimumData> userMails;
		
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
