/*
 * Describes the backend call that consumes a recovery item. It is an unsigned POST to
 * locker/recovery_item/consume and takes a session, an item id and an optional amount.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 回復アイテムを消費させる
	/// </summary>
	public class LockerRecoveryItemConsumeRequest : AbstractRequest
	{
		public LockerRecoveryItemConsumeRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "locker/recovery_item/consume";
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
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
		{
			get
			{
				// The table is built once and the same instance is handed out after that.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("item_id", AbstractRequest.Requirement.Required);
				// amount is the only Optional key here; session and item_id must be supplied.
				_parameterKeys.Add("amount", AbstractRequest.Requirement.Optional);

				return _parameterKeys;
			}
		}
	}
}
