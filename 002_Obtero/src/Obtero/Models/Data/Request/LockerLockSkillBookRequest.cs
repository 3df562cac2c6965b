/*
 * Describes the backend call that changes the lock state of a skill book ("秘伝書" in the summary).
 * It is a POST that needs no signature, and its lazily built table marks all three of its
 * parameters as Required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 秘伝書の施錠状態変更
	/// </summary>
	public class LockerLockSkillBookRequest : AbstractRequest
	{
		public LockerLockSkillBookRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "locker/skill_book/lock";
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
				// The table is built once per instance and then reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				// This key is the only one that differs from the other locker lock requests, which
				// use user_extension_id or user_game_item_id.
				_parameterKeys.Add("user_skill_book_id", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("status", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
