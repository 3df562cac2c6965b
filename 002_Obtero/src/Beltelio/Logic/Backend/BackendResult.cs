/*
 * Carries the outcome of one backend call: an Error code, HTTP status, raw text, parsed response
 * and headers. The constructor is protected, so callers get instances from CreateSuccess or
 * CreateError, and hasError only checks the code.
 */
using System.Collections.Generic;

namespace Beltelio.Logic.Backend
{
	public class BackendResult
	{
		public enum Error
		{
			NoError,
			Timeout,
			ConnectionFailed,
			ApplicationError,
			InvalidJson,
			RequiredIsNull,
			DecompressFailed,
			ParseTimeout,
		}
		
		private Dictionary<string, string> _responseHeaders;
		
		protected BackendResult()
		{
			statusCode = 0; // NOTE: http status 0 is not defined, sometimes returns 0 when timeout
			errorCode = Error.NoError;
		}
		
		public int statusCode { get; private set; }
		public Error errorCode { get; private set; }
		public string responseText{ get; set; }
		public JsonNetBackendResponse responseObject { get; set; }
		public string errorMessage { get; set; }
		public bool hasError { get { return errorCode != Error.NoError; } }
		
		public static BackendResult CreateSuccess(int statusCode = 0, Dictionary<string, string> responseHeaders = null)
		{
			BackendResult result = new BackendResult()
			{
				errorCode = Error.NoError,
				statusCode = statusCode,  
			};
			
			result.SetResponseHeaders(responseHeaders);
			
			return result;
		}
		
		public static BackendResult CreateError(Error errorCode, int statusCode = 0, string responseText = null, string errorMessage = null, Dictionary<string, string> responseHeaders = null)
		{
			BackendResult result = new BackendResult();
			
			result.errorCode = errorCode;
			result.statusCode = statusCode;
			result.responseText = responseText;
			result.errorMessage = errorMessage;
			
			result.SetResponseHeaders(responseHeaders);
			
			return result;
		}
		
		/// <summary>
		/// Copies headers under upper-cased keys so that lookups ignore case; names that differ
		/// only in case keep just one value. Null leaves no headers.
		/// </summary>
		private void SetResponseHeaders(Dictionary<string, string> responseHeaders)
		{
			if(responseHeaders == null)
			{
				_responseHeaders = null;
				return;
			}
			
			_responseHeaders = new Dictionary<string, string>();
			
			foreach(var pair in responseHeaders)
			{
				_responseHeaders[pair.Key.ToUpper()] = pair.Value;
			}
		}
		
		/// <summary>
		/// Returns null when no headers were given or the name is absent, so content-type finds
		/// Content-Type. A null key throws once headers exist.
		/// </summary>
		public string GetResponseHeader(string key)
		{
			if(_responseHeaders == null)
			{
				return null;
			}
			
			var uppercaseKey = key.ToUpper();
			
			return _responseHeaders.ContainsKey(uppercaseKey) ? _responseHeaders[uppercaseKey] : null;
		}
	}
}
