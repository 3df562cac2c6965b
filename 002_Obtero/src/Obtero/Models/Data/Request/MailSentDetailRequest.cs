/*
 * Describes a GET call for the details of one sent mail. It needs no signature and requires only a
 * session and a sequence number.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 送信メールの詳細取得
	/// </summary>
	public class MailSentDetailRequest : AbstractRequest
	{
		public MailSentDetailRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/sent_detail";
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
				// The table is built on the first read and reused after that.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// Unlike MailDetailRequest, this call has no category_type key.
				_parameterKeys.Add("seq_number", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
