/*
 * Response type with no fields; only the base entity's members apply.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialPassCheckPointUserResponse : AbstractEntity
	{
		#region TutorialPassCheckPointUserResponse_1

		#endregion
	}
}
