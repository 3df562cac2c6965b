/*
 * Describes the backend call that changes a game item's lock state. It is sent as a POST and needs
 * no signature, and its parameter table, which is built lazily, names the session, the user game
 * item id and the new status.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// ゲームアイテムの施錠状態変更
	/// </summary>
	public class LockerLockGameItemRequest : AbstractRequest
	{
		public LockerLockGameItemRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "locker/game_item/lock";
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
				// The dictionary is built on the first read and returned unchanged afterwards.
				if (_parameterKeys != null) return _parameterKeys;

				// Dictionary.Add throws on a repeated key, so each name may appear only once
				// below.
				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("user_game_item_id", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("status", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
