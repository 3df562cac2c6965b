/*
 * Json.NET converter that fills the first object-typed value it meets with a response class
 * derived from the request class name. The response type is either given directly or looked up by
 * name, and lookups are cached per request type in a static map.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

namespace Beltelio.Logic.Backend
{
	public class SmartJsonConverter : JsonConverter
	{
		private Type _requestType;
		private Type _responseType;
		
		private bool _lock = false;
		
		private static Regex _sRequestReplacer = new Regex("Request$");
		private static Dictionary<Type, Type> _sRequestResponseMapping = new Dictionary<Type, Type>();
		
		public SmartJsonConverter(Type requestType)
		{
			_requestType = requestType;
		}
		
		public SmartJsonConverter(Type requestType, Type responseType)
		{
			_requestType = requestType;
			_responseType = responseType;
		}
		
		private Type GetCorrespondingResponseType()
		{
			if(_responseType != null)
			{
				return _responseType;
			}
			
			if(_sRequestResponseMapping.ContainsKey(_requestType))
			{
				_responseType = _sRequestResponseMapping[_requestType];
			}
			else
			{
				// Replaces the namespace segment Request with Response and a trailing Request with
				// Response, so A.Request.LoginRequest becomes A.Response.LoginResponse.
				// Type.GetType with a bare name searches only the calling assembly and mscorlib.
				var className = _requestType.FullName.Replace(".Request.", ".Response.");
				className = _sRequestReplacer.Replace(className, "Response");

				var type = Type.GetType(className);
				
				if(type != null)
				{
					_sRequestResponseMapping[_requestType] = type;
					_responseType = type;
				}
				else
				{
					// Misses are not cached, so each new converter for that request type repeats
					// the search and the warning.
					UnityEngine.Debug.LogWarning("Cannot find response type: " + className);
				}
			}
			
			return _responseType;
		}
		
		public override bool CanWrite
		{
			get{ return false; }
		}
		
		public override bool CanConvert(Type objectType)
		{
			if(_lock)
			{
				return false;
			}
			
			if(objectType != typeof(object))
			{
				return false;
			}
			
			if(_requestType == null && _responseType == null)
			{
				return false;
			}
			
			return true;
		}
		
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Set before the nested Deserialize, so this converter declines the response object's
			// own object-typed members and any later value.
			_lock = true;
			
			if(GetCorrespondingResponseType() == null)
			{
				return serializer.Deserialize(reader, objectType);
			}
			
			return serializer.Deserialize(reader, _responseType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotImplementedException("Cannot write");
		}
	}
}
