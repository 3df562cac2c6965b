/*
 * Describes the POST call that collects the reward for a meteor boss encounter. Unlike the locker,
 * mail and market requests here, it returns true for isSignatureRequired, and it sends the
 * encounter result, a meteor token, the remaining life and an event id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 隕石ボス 遭遇報酬獲得API
	/// </summary>
	public class MeteorBossCollectRequest : AbstractRequest
	{
		public MeteorBossCollectRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "meteor/boss/collect";
			}
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get
			{
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// This returns true, as the other meteor boss requests do, while every other request in
		/// this folder returns false.
		/// </summary>
		public override bool isSignatureRequired
		{
			get
			{
				return true;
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
				// The keys match MeteorBossCompleteRequest exactly, and every one of them is
				// Required.
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("meteor_result", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("meteor_token", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("remain_life", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
