/*
 * Reads the usi_list key into iapStatus, a list of IAPStatusData; the field name differs from the
 * key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class IAPStatusResponse : AbstractEntity {
		
		[JsonProperty("usi_list")]
		public List<IAPStatusData> iapStatus;
		
	}
}
