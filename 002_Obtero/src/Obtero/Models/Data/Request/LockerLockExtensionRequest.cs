/*
 * Describes the backend call that changes an extension slot's lock state: it is sent as a POST to
 * a fixed path, needs no signature, and lists the parameters it expects, each marked Required or
 * Optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 拡張スロットの施錠状態変更
	/// </summary>
	public class LockerLockExtensionRequest : AbstractRequest
	{
		public LockerLockExtensionRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "locker/extension/lock";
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
				// Later reads return this same instance, so any change a caller makes to the
				// dictionary is seen by every later reader of this request object.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				// All three keys are Required.
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("user_extension_id", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("status", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
