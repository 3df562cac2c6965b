/*
 * Describes the raid/corps/complete backend call as a POST request that sends seven required
 * values, and isSignatureRequired answers true for it.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CorpsCompleteRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CorpsCompleteRequest ()
		{
		}

		public override string path { 
			get {
				return "raid/corps/complete";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter builds the table once and caches it. Every key is Required: session,
		/// event_id, player_id, corps_token, damage_dealt, raw_damage_dealt and
		/// invoked_killing_blow_count. Both damage_dealt and raw_damage_dealt must be given, and no
		/// key is Optional.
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
						"event_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"player_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"corps_token",
						AbstractRequest.Requirement.Required
					}, 
					{
						"damage_dealt",
						AbstractRequest.Requirement.Required
					}, 
					{
						"raw_damage_dealt",
						AbstractRequest.Requirement.Required
					}, 
					{
						"invoked_killing_blow_count",
						AbstractRequest.Requirement.Required
					}
				};
				return this._parameterKeys;
			}
		}

		/// <summary>
		/// Answers true, so this request sets isSignatureRequired, whereas the
		/// raid/corps/consume_item request answers false.
		/// </summary>
		public override bool isSignatureRequired {
			get {
				return true;
			}
		}


	}
}
