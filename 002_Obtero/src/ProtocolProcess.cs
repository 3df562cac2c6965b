/*
 * Declares backend response entities and static request helpers. ReDirectRequestServer sends a
 * request for a fixed redirect file through BackendLogic, deserializes the whole response text
 * with Newtonsoft into ReDirectResponse, and passes it to the callback. When the result has an
 * error, the callback is not called.
 */
using UnityEngine;
using Newtonsoft.Json;
using Beltelio.Logic.Backend;
using Obtero.Models.Data;

[System.Serializable]
public class GDebugLogResponse : AbstractEntity
{
	public GDebugLogResponse() { }
}

[System.Serializable]
public 
	class ReDirectResponse : AbstractEntity
{
	[JsonProperty ("data")]
	public ReDirectData[]	data;
};

public class ServerProtocol
{
	static T GetJSon<T>(string value) where T : AbstractEntity
    {
        // A null value is parsed as an empty object, so the response has default fields instead of
        // being null.
        return JsonConvert.DeserializeObject<T>(value ?? "{}");
    }

	#region GDebugLog
	public delegate void GDebugLogDelegate (GDebugLogResponse response);
    public static void GDebugLogRequestServer(string DebugKind, string Message1, string Message2, GDebugLogDelegate callback)
	{
	}
	#endregion

	#region ReDirect
	public delegate void ReDirectDelegate (ReDirectResponse response);
    public static void ReDirectRequestServer(ReDirectDelegate callback)
	{
		var request = new BackendRequest ("http://10.1.1.224/weba/ReDirect.txt");
        BackendLogic.Instance.Send(request, (BackendResult result) =>
        {
            // 返答解析
            if (!result.hasError)
            {
                var meta = Metadata.CreateFromBackendResult(result);
				string responseText = meta.backendResult.responseText.Length >= 50 ? meta.backendResult.responseText.Substring(50) : string.Empty;
				// The full response text is deserialized here, so the JSON must carry a "data"
				// array of ReDirectData entries.
				ReDirectResponse response = GetJSon<ReDirectResponse>(meta.backendResult.responseText);

				// A null callback is allowed, and the parsed response is then dropped.
				if( callback != null ) { callback(response); }
            }
            else
            {
            }
        }, BackendOption.NotParse);
		return;
	}
	#endregion
}
