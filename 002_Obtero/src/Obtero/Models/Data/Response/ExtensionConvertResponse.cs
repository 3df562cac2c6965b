/*
 * Extension convert reply with the extension data, the tutorial phase and the coin count after the
 * action.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class ExtensionConvertResponse : AbstractEntity
	{
		[JsonProperty("user_extension")]
		public UserExtensionLargeData userExtension;

		[JsonProperty("user_tutorial_phase")]
		public UserTutorialPhaseLargeData userTutorialPhase;

		[JsonProperty("after_coin")]
		public int afterCoin;
	}
}
