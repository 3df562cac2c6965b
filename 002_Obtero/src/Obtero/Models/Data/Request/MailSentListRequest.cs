/*
 * Describes a GET call that lists sent mail. It needs no signature, requires a session and may
 * narrow the list by a starting sequence number.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 送信メールの一覧取得
	/// </summary>
	public class MailSentListRequest : AbstractRequest
	{
		public MailSentListRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/sent_list";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.GET;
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
				// The same dictionary instance is returned once it has been built.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// Optional, so only session has to be sent.
				_parameterKeys.Add("since_seq_number", AbstractRequest.Requirement.Optional);

				return _parameterKeys;
			}
		}
	}
}
