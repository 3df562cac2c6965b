/*
 * Describes a GET request whose path is the literal ":file_path" rather than a fixed route. It is
 * also the only class here that overrides useCdn, which it sets to true.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ClientDataJsonRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public ClientDataJsonRequest ()
		{
		}

		/// <summary>
		/// The returned text is the key name file_path with a leading colon, which matches the
		/// Required key file_path declared in parameterKeys below.
		/// </summary>
		public override string path { 
			get {
				return ":file_path";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter caches the table once. Both file_path and version are Required, and no
		/// session key is listed.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"file_path",
						AbstractRequest.Requirement.Required
					}, 
					{
						"version",
						AbstractRequest.Requirement.Required
					}
				};
				return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get {
				return false;
			}
		}

		protected override bool useCdn {
			get {
				return true;
			}
		}
	}
}
