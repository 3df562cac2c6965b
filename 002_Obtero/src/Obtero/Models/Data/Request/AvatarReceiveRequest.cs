/*
 * Describes the avatar/receive backend call as a POST request by overriding AbstractRequest's
 * path, method, parameter-key and signature members; isSignatureRequired answers false.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class AvatarReceiveRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public AvatarReceiveRequest ()
		{
		}

		public override string path { 
			get {
				return "avatar/receive";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The table is created on the first read and kept in _parameterKeys. Every key is Required
		/// and none is Optional: session, user_unlocked_avatar_id, player_name and position_type.
		/// Callers share this one dictionary, so editing it changes what later reads on this
		/// instance see.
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
						"user_unlocked_avatar_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"player_name",
						AbstractRequest.Requirement.Required
					}, 
					{
						"position_type",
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
