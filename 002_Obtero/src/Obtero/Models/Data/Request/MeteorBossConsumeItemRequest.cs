/*
 * Describes the POST call that receives an item as a meteor boss encounter reward. It must be
 * signed and sends the five encounter parameters that the collect and complete requests use, plus
 * an item id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	/// <summary>
	/// 隕石ボス 遭遇報酬の受け取りAPI
	/// </summary>
	public class MeteorBossConsumeItemRequest : AbstractRequest
	{
		public MeteorBossConsumeItemRequest() : base()
		{
		}

		public override string path
		{
			get
			{
				return "meteor/boss/consume_item";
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
		/// True, as in the other meteor boss requests.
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
				// The table is built once per instance and reused.
				if (_parameterKeys != null) return _parameterKeys;

				_parameterKeys = new Dictionary<string, AbstractRequest.Requirement>();
				// The first five keys are the same as in MeteorBossCollectRequest, and every key
				// is Required.
				_parameterKeys.Add("session", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("meteor_result", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("meteor_token", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("remain_life", AbstractRequest.Requirement.Required);
				_parameterKeys.Add("event_id", AbstractRequest.Requirement.Required);
				// item_id is the only key this request adds to the shared meteor set.
				_parameterKeys.Add("item_id", AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}
	}
}
