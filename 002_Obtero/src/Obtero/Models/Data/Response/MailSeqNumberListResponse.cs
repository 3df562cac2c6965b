/*
 * Reads seq_number_info_list into a list of UserMailSeqNumberData; the list is null if the key is
 * absent.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MailSeqNumberListResponse : AbstractEntity {
		
		[JsonProperty("seq_number_info_list")]	
		public List<UserMailSeqNumberData> seqNumberInfoList;
		
	}
}
