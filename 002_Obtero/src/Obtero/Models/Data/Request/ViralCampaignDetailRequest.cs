/*
 * Describes a GET request to viral_campaign/detail for the shared request base, with one required
 * parameter, session, and no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
  public class ViralCampaignDetailRequest : AbstractRequest {
    private Dictionary<string, Requirement> _parameterKeys;

    public override string path { get { return "viral_campaign/detail"; } }
    public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
    public override Dictionary<string, Requirement> parameterKeys {
      get {
        // The dictionary is built on the first read only, and every later read returns that same
        // instance.
        if (_parameterKeys != null) return _parameterKeys;

        _parameterKeys = new Dictionary<string, Requirement>();
        _parameterKeys.Add("session", Requirement.Required);
        return _parameterKeys;
      }
    }

    public override bool isSignatureRequired { get { return false; } }
  }
}
