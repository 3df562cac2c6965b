/*
 * Describes the call that marks the given mails as received. It is sent as a GET, not a POST,
 * needs no signature, and requires a session, a set of sequence numbers and a category type.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 指定したメールを受信済みにする
	/// </summary>
	public class MailPickupRequest : AbstractRequest
	{
		public MailPickupRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/pickup";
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
				// The table is built once per instance and reused on later reads.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// The key is plural (seq_numbers), unlike the singular seq_number in
				// MailDetailRequest.
				_parameterKeys.Add("seq_numbers", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("category_type", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
