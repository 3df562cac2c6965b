/*
 * Holds version and address settings: a worlds list, required, latest and apple guard version
 * strings, an integer client data version, base and redirect URLs, and a startup file name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RequiredVersionJsonResponse : AbstractEntity
    {
		[JsonProperty("worlds")]
        public List<WorldData> worlds;
		[JsonProperty("required_version")]
        public string requiredVersion;
		[JsonProperty("latest_version")]
        public string latestVersion;
		[JsonProperty("apple_guard_version")]
        public string appleGuardVersion;
		/// <summary>
		/// An int, unlike the version strings around it, so a missing client_data_version reads as
		/// 0.
		/// </summary>
		[JsonProperty("client_data_version")]
        public int clientDataVersion;
		[JsonProperty("cdn_base_url")]
        public string cdnBaseUrl;
		[JsonProperty("redirect_url")]
        public string redirectUrl;
		[JsonProperty("startup_json_filename")]
        public string startupJsonFilename;

		#region Transient

		#endregion
    }
    
}
