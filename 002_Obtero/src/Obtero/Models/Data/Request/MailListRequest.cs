/*
 * Describes a GET call for the mail list. It needs no signature, and it takes a session, a
 * category type and an optional starting sequence number.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// メール一覧を取得
	/// </summary>
	public class MailListRequest : AbstractRequest
	{
		public MailListRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/list";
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
				// The table is built only on the first read and reused afterwards.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// since_seq_number is Optional, so a request can leave it out and send only
				// session and category_type.
				_parameterKeys.Add("since_seq_number", AbstractRequest.Requirement.Optional);
				_parameterKeys.Add("category_type", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
