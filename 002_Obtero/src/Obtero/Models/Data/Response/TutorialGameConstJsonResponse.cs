namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	/// <summary>
	/// Constant info for the first tutorial game.
	/// </summary>
	[Serializable()]
	public class TutorialGameConstJsonResponse : AbstractEntity
	{
		#region TutorialGameConstJsonResponse_1

		[JsonProperty("const_tutorial_info")]
		
		public TutorialFirstGameInfoData constTutorialInfo = default(TutorialFirstGameInfoData);
		#endregion
	}
}
