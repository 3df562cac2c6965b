/*
 * Describes a POST request to viral_campaign/team_transfer with three required parameters,
 * session, code and device_id, and no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
  public class ViralCampaignTeamTransferRequest : AbstractRequest {
    private Dictionary<string, Requirement> _parameterKeys;

    public override string path { get { return "viral_campaign/team_transfer"; } }
    public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
    public override Dictionary<string, Requirement> parameterKeys {
      get {
        // Later reads return the cached dictionary, so a change a caller makes to it stays for
        // every later read.
        if (_parameterKeys != null) return _parameterKeys;

        _parameterKeys = new Dictionary<string, Requirement>();
        _parameterKeys.Add("session", Requirement.Required);
        _parameterKeys.Add("code", Requirement.Required);
        _parameterKeys.Add("device_id", Requirement.Required);
        return _parameterKeys;
      }
    }

    public override bool isSignatureRequired { get { return false; } }
  }
}
