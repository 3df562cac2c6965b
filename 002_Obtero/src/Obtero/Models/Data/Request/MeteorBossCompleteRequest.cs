/*
 * Describes the POST call that sends the result of a meteor boss encounter. It must be signed and
 * carries the same five Required parameters as the collect request, in a table built on the first
 * read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 隕石ボス 遭遇結果送信API
	/// </summary>
	public class MeteorBossCompleteRequest : AbstractRequest
	{
		public MeteorBossCompleteRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "meteor/boss/complete";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// True: this call needs a signature, like the other meteor boss requests.
		/// </summary>
		public override bool isSignatureRequired
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Cache for parameterKeys; it stays null until the property is first read.
		/// </summary>
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;
		public override Dictionary<string, AbstractRequest.Requirement>	parameterKeys
		{
			get
			{
				// Later reads return the cached dictionary instead of building a new one.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("meteor_result", AbstractRequest.Requirement.Required);
				// meteor_token travels with the result; the collect and consume requests also
				// require it.
				_parameterKeys.Add("meteor_token", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("remain_life", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
