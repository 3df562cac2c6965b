/*
 * Maps the incentives list and the inviter_code string from the reply onto fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  [Serializable]
  public class ByUserCodeResponse : AbstractEntity {
    [JsonProperty("incentives")]
    public List<InvitationCampaignIncentiveLargeData> incentives;
    [JsonProperty("inviter_code")]
    public string inviterCode;
  }
}
