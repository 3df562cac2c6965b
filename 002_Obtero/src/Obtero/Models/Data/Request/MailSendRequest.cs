/*
 * Describes the unsigned POST call that sends a mail. It requires a session, the target user's id
 * and the message text, and its parameter table is built the first time it is read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// メールを送る
	/// </summary>
	public class MailSendRequest : AbstractRequest
	{
		public MailSendRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/send";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}

		public override bool isSignatureRequired
		{
			get
			{
				return false;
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
				// Later reads return the cached dictionary without rebuilding it.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				// All three keys are Required; none is Optional.
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("target_user_id", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("message", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
