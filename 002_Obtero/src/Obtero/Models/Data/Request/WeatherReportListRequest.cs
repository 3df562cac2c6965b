/*
 * Describes an unsigned GET request to weather_report/list in which all four parameters, session,
 * league_id, year and month, are required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
  public class WeatherReportListRequest : AbstractRequest {
    private Dictionary<string, Requirement> _parameterKeys;

    public override string path { get { return "weather_report/list"; } }
    public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
    public override Dictionary<string, Requirement> parameterKeys {
      get {
        // The dictionary is created on the first read only, and each later read hands back the
        // same instance.
        if (_parameterKeys != null) return _parameterKeys;

        _parameterKeys = new Dictionary<string, Requirement>();
        _parameterKeys.Add("session", Requirement.Required);
        _parameterKeys.Add("league_id", Requirement.Required);
        _parameterKeys.Add("year", Requirement.Required);
        _parameterKeys.Add("month", Requirement.Required);
        return _parameterKeys;
      }
    }

    public override bool isSignatureRequired { get { return false; } }
  }
}
