/*
 * Sends a BackendRequest over HttpWebRequest on the calling thread and reports through
 * onSendComplete before returning. POST writes the JSON body from BuildPostData and GET appends
 * the query string. Headers are read after that, because BuildPostData adds the signature. The
 * response is read as text and decompressed if asked; unless NotParse is passed, it is parsed into
 * JsonNetBackendResponse with SmartJsonConverter. Transport failures and non-200 statuses become
 * ConnectionFailed, and parse failures become InvalidJson.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using Newtonsoft.Json;
using UnityEngine;

using Beltelio.Util;

namespace Beltelio.Logic.Backend
{
	public class BackendSynchronousSender : IBackendSender
	{
		public BackendSynchronousSender()
		{
			
		}
		
		public void Execute(BackendRequest request, OnSendComplete onSendComplete, params BackendOption[] options)
		{
			var url = request.uri.ToString();
			byte[] data = null;
			
			HttpWebRequest httpWebRequest;

			if(request.method == BackendRequest.RequestMethod.POST)
			{
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.AllowAutoRedirect = true;
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = "application/json; charset=utf-8";
				
				data = request.BuildPostData();
				httpWebRequest.ContentLength = data.Length;
			}
			else
			{
				url = url + '?' + request.BuildUrlQueryString();
				httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
				httpWebRequest.AllowAutoRedirect = true;
				httpWebRequest.Method = "GET";
			}

			// This runs after BuildPostData in the POST branch; any earlier, GetHeaders would
			// throw for a signed request.
			foreach(var pair in request.GetHeaders())
			{
				httpWebRequest.Headers.Add(pair.Key, pair.Value);
			}

			Stream requestStream;
			
			if(request.method == BackendRequest.RequestMethod.POST)
			{
				requestStream = httpWebRequest.GetRequestStream();
				requestStream.Write(data, 0, data.Length);
			}

			HttpWebResponse httpWebResponse;
			Dictionary<string, string> responseHeaders;
			
			try
			{
				httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

				responseHeaders = new Dictionary<string, string>();
				
				foreach(string key in httpWebResponse.Headers.AllKeys)
				{
					responseHeaders.Add(key, httpWebResponse.Headers[key]);
				}
				
				// From here on, requestStream holds the response stream.
				requestStream = httpWebResponse.GetResponseStream();
			}
			catch(WebException e)
			{
				// A ProtocolError carries the server's response, so its status code is kept; other
				// failures report status 0.
				if(e.Status == WebExceptionStatus.ProtocolError)
				{
					HttpWebResponse response = (HttpWebResponse)e.Response;
					int errorStatusCode = (int)response.StatusCode;
					response.Close();
					onSendComplete(BackendResult.CreateError(BackendResult.Error.ConnectionFailed, errorStatusCode));
				}
				else
				{
					onSendComplete(BackendResult.CreateError(BackendResult.Error.ConnectionFailed));
				}
				
				return;
			}

			// With Compressed, the body is read whole into memory in 4 KB blocks and handed to
			// StringUtil.CompressedDataToText.
			bool isCompressed = (System.Array.IndexOf(options, BackendOption.Compressed) >= 0);
			
			var responseData = string.Empty;
			
			if(isCompressed)
			{
				using(var reader = new BinaryReader(requestStream))
				using(var ms = new MemoryStream())
				{
					byte[] buff = new byte[1024 * 4];
					
					int readSize;
					while((readSize = reader.Read(buff, 0, buff.Length)) != 0)
					{
						ms.Write(buff, 0, readSize);
					}
					
					var bin = ms.ToArray();
					responseData = StringUtil.CompressedDataToText(bin);
				}
			}
			else
			{
				using(StreamReader reader = new StreamReader(requestStream))
				{
					responseData = reader.ReadToEnd();
				}
			}
			
			// The status is read before Close, which disposes the response.
			var statusCode = httpWebResponse.StatusCode;
			requestStream.Close ();
			httpWebResponse.Close();

			// Bad response
			if(statusCode != HttpStatusCode.OK)
			{
				// Any status other than 200, such as 204, is reported as ConnectionFailed with the
				// headers, and the body read above is not passed on.
				onSendComplete(BackendResult.CreateError(BackendResult.Error.ConnectionFailed, (int)statusCode, responseHeaders: responseHeaders));
				return;
			}
			
			BackendResult backendResult = BackendResult.CreateSuccess((int)statusCode, responseHeaders: responseHeaders);
			
			backendResult.responseText = responseData;
			
			if(!(System.Array.IndexOf(options, BackendOption.NotParse) >= 0))
			{
				// Any exception while deserializing becomes InvalidJson.
				bool isParseFailed = false;
				
				try
				{
					// Each call gets a fresh converter, since a converter locks itself after its
					// first conversion.
					var converter = new SmartJsonConverter(request.requestType);
					backendResult.responseObject = JsonConvert.DeserializeObject<JsonNetBackendResponse>(backendResult.responseText, converter);
				}
				catch
				{
					isParseFailed = true;
				}
				
				if(isParseFailed)
				{
					onSendComplete(BackendResult.CreateError(BackendResult.Error.InvalidJson, (int)statusCode, responseHeaders: responseHeaders));
				}
				else
				{
					onSendComplete(backendResult);
				}
			}
			else
			{
				onSendComplete(backendResult);
			}
		}
	}
}
