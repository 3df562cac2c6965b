/*
 * Describes a GET call that fetches one mail's details. It needs no signature, and its lazily
 * built table requires a session, a sequence number and a category type.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// メールの詳細取得
	/// </summary>
	public class MailDetailRequest : AbstractRequest
	{
		public MailDetailRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/detail";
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
				// Once built, the same dictionary is returned on every read.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// seq_number selects a single mail; MailPickupRequest takes the plural seq_numbers
				// instead.
				_parameterKeys.Add("seq_number", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("category_type", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
