/*
 * Base for API request descriptions. Subclasses supply the path, HTTP method, expected parameter
 * keys and signing flag. This class builds the URL, checks required keys and counts automatic
 * retries.
 */
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public abstract class AbstractRequest : IAbstractRequest
	{
		public enum Requirement
		{
			Required,
			Optional,
		}

		public abstract string path { get; }

		public abstract Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod { get; }

		public abstract Dictionary<string, Requirement> parameterKeys { get; }

		public abstract bool isSignatureRequired { get; }

		public AbstractRequest ()
		{
			this.parameters = new Dictionary<string, object> ();
			this.urlParameters = new Dictionary<string, string> ();

			this.ResetAutoRetriedCount ();
		}

		/// <summary>
		/// Replaces each ":name" placeholder in path from urlParameters. Example: "team/:id" with
		/// {id: "7"} gives base + "team/7". The base is the CDN URL when useCdn is true.
		/// </summary>
		public string url {
			get {
				string baseUrl = this.useCdn ? Config.CDN_API_URL : Config.API_URL;

				if (this.urlParameters != null && this.urlParameters.Count > 0) {
					string urlWithParams = this.path;
					foreach (var pair in this.urlParameters) {
						urlWithParams = urlWithParams.Replace (":" + pair.Key, pair.Value);
					}
					return baseUrl + urlWithParams;
				} else {
					return baseUrl + this.path;
				}
			}
		}

		public string cachePath {
			get;
			set;
		}

		/// <summary>
		/// True when a session key is declared, whatever its value.
		/// </summary>
		public bool isSessionRequired {
			get {
				return this.parameterKeys.ContainsKey ("session");
			}
		}

		/// <summary>
		/// True only for POST requests that declare a session key.
		/// </summary>
		public bool isConnectionIdRequired {
			get {
				return this.parameterKeys.ContainsKey ("session") && this.requestMethod == Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		public Dictionary<string, object> parameters {
			get;
			set;
		}

		public Dictionary<string, string> urlParameters {
			get;
			set;
		}

		public int autoRetriedCount {
			get;
			private set;
		}

		public int? timeout {
			get;
			set;
		}

		protected virtual bool useCdn {
			get {
				return false;
			}
		}

		/// <summary>
		/// Lists required keys found in neither urlParameters nor the given parameters, so an empty
		/// list means the request is complete. Optional keys are never reported.
		/// </summary>
		public List<string> Validate (Dictionary<string, object> parameters)
		{
			List<string> missingKeys = new List<string> ();

			foreach (KeyValuePair<string, Requirement> item in this.parameterKeys) {
				if (item.Value == Requirement.Required) {
					if (!this.urlParameters.ContainsKey (item.Key) && !parameters.ContainsKey (item.Key)) {
						missingKeys.Add (item.Key);
					}
				}
			}

			return missingKeys;
		}

		/// <summary>
		/// Skips null values and empty keys. A key that is already present still makes
		/// Dictionary.Add throw ArgumentException.
		/// </summary>
		public void SafeAddParameter (string key, object value)
		{
			if (value == null || string.IsNullOrEmpty (key)) {
				return;
			}

			this.parameters.Add (key, value);
		}

		public void IncrementAutoRetriedCount ()
		{
			this.autoRetriedCount++;
		}

		public void ResetAutoRetriedCount ()
		{
			this.autoRetriedCount = 0;
		}
	}
}
