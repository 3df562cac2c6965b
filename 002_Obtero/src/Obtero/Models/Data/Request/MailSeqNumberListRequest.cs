/*
 * Describes a GET call that fetches the list of mail sequence numbers. It is unsigned and requires
 * a session and a set of category types.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// メールのシーケンスナンバーリストの取得
	/// </summary>
	public class MailSeqNumberListRequest : AbstractRequest
	{
		public MailSeqNumberListRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "mail/seq_number_list";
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
				// The table is built once per instance and reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// The key is plural (category_types), unlike the single category_type used by the
				// other mail requests.
				_parameterKeys.Add("category_types", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
