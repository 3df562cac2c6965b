/*
 * Describes the cabinet/rename_unit backend call, which this class sends with the GET method; the
 * path, method, parameter names and signature flag are overrides of AbstractRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CabinetRenameUnitRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CabinetRenameUnitRequest ()
		{
		}

		public override string path { 
			get {
				return "cabinet/rename_unit";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter builds the dictionary on first access and caches it. The new name travels
		/// under the Required key name, next to session and user_cabinet_id, which are also
		/// Required.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"session",
						AbstractRequest.Requirement.Required
					}, 
					{
						"user_cabinet_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"name",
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


	}
}
