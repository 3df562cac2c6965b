/*
 * Holds one backend call and turns its parameters into a GET query string or a UTF-8 JSON POST
 * body. For a signed POST, callers run SetSession and SetSignature, then BuildPostData, which
 * computes the signature header that GetHeaders returns. The signature scrambles secret, session,
 * body, nonce and epoch time, then digests and masks the result.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

using Beltelio.Util;
using Beltelio.Extension;

namespace Beltelio.Logic.Backend
{
	public class BackendRequest
	{
		private string _session;

		private string _signatureKey;
		private string _signatureSecret;
		private byte[] _signatureSalt;
		private string _signatureMask;
		
		public enum RequestMethod
		{
			GET,
			POST,
		}

		public BackendRequest(string url)
			: this(RequestMethod.GET, url)
		{ }
		
		private Dictionary<string, string> _headers = new Dictionary<string, string>();
		
		public BackendRequest(RequestMethod method, string url, Type requestType = null, string cachePath = null)
		{
			this.uri = new Uri(url);
			this.cachePath = string.IsNullOrEmpty(cachePath) ? this.uri.AbsolutePath : cachePath;
			
			this.method = method;
			this.timeout = 30;
			
			this.parameters = new Dictionary<string, object>();
			
			this.requestType = requestType;
		}
		
		public int timeout { get; set; }
		public Dictionary<string, object> parameters { get; set; }
		
		public RequestMethod method { get; private set; }
		public Uri uri { get; private set; }
		public string cachePath { get; private set; }  // キャッシュ格納分の添え字（random系は除去したものを使う)
		
		public Type requestType { get; private set; }
		
		public Dictionary<string, string> GetHeaders()
		{
			// A signing key without its header means BuildPostData has not run yet.
			if(!string.IsNullOrEmpty(_signatureKey) && !_headers.ContainsKey(_signatureKey))
			{
				throw new Exception("Call `BuildPostData()' first");
			}
			
			return _headers;
		}
		
		public string BuildUrlQueryString()
		{
			StringBuilder sb = new StringBuilder();
			
			foreach(KeyValuePair<string, object> pair in parameters)
			{
				var key = pair.Key;
				
				// A list repeats the key once per item, so {a:1, b:[x,y]} gives a=1&b=x&b=y. Only
				// values are escaped, and a null value throws.
				if(pair.Value is IList)
				{
					foreach(var item in pair.Value as IList)
					{
						sb.AppendFormat("&{0}={1}", key, Uri.EscapeDataString(item.ToString()));
					}
				}
				else
				{
					sb.AppendFormat("&{0}={1}", key, Uri.EscapeDataString(pair.Value.ToString()));
				}
			}
			
			if(sb.Length > 0)
			{
				sb.Remove(0, 1);
			}

			return sb.ToString();
		}
		
		public byte[] BuildPostData()
		{
			var @string = JsonConvert.SerializeObject(parameters);
			
			if(!string.IsNullOrEmpty(_signatureKey))
			{
				// Dictionary.Add throws if BuildPostData runs twice on a signed request.
				_headers.Add(_signatureKey, GenerateSignature(@string));
			}
			
			var value = Encoding.UTF8.GetBytes(@string);
			
			return value;
		}
		
		public void SetSession(string key, string session)
		{
			// The session also goes into parameters, so it is sent with the request itself.
			parameters[key] = (_session = session);
		}
		
		public void SetSignature(string key, string secret, byte[] salt, string mask)
		{
			if(method != RequestMethod.POST)
			{
				throw new Exception("Signature is only available for POST request");
			}
			
			_signatureKey = key;
			_signatureSecret = secret;
			_signatureSalt = salt;
			_signatureMask = mask;
		}
		
		private string GenerateSignature(string postData)
		{
			if(string.IsNullOrEmpty(_session))
			{
				throw new Exception("Signature needs session");
			}
			
			var nonce = StringUtil.GenerateRandom(8);
			var unixtime = DateTimeUtil.Now.ToEpoch().ToString();
						
			var question = _signatureSecret + _session + postData + nonce + unixtime;

			var data = question.Substring(0, question.Length - 1);
			var length = data.Length;
			// The last character of unixtime must parse as a digit d, and chunks are d+2 long, so
			// 2 to 11; data is question without that character.
			var remainder = int.Parse(question.Substring(length, 1)) + 2;

			List<string> list = new List<string>();
			
			int i = 0;
			// With data abcdefg and size 3, the chunks abc, def and g reverse to gdefabc. i ends
			// at 9, the first multiple of 3 not below 7, and keeps counting in the next loop.
			while(i < length)
			{
				if(length < i + remainder)
				{
					list.Add(data.Substring(i));
				}
				else
				{
					list.Add(data.Substring(i, remainder));
				}
				
				i += remainder;
			}
			
			list.Reverse();

			char[] value = string.Join(string.Empty, list.ToArray()).ToCharArray();
			List<char> list2 = new List<char>();
			
			int num2 = value.Length;

			int m = 1;
			while(m <= num2)
			{
				// Reads the joined string backwards and shifts each code by i mod 3, left while
				// i/3 is even and right while it is odd; % 93 + 33 keeps it in 33..125. From i = 9
				// the shifts are right 0, right 1, right 2, left 0.
				int charCodeAt = value[num2 - m];
				
				if((int)(i / 3) % 2 == 0)
				{
					list2.Add((char)((charCodeAt << i++ % 3) % 93 + 33));
				}
				else
				{
					list2.Add((char)((charCodeAt >> i++ % 3) % 93 + 33));
				}
				
				m++;
			}

			data = new string(list2.ToArray());

			var hexHash = DigestUtill.HmacSha256Hex(data, _signatureSalt);

			return StringUtil.EncodeBase64(StringUtil.XOR(nonce + ":" + unixtime + ":" + hexHash, _signatureMask));
		}
	}
}
