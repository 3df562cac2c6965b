using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Display names of an NPC team, as given by the server.
	/// </summary>
	[Serializable]
	public class DuelGameNpcTeamData : AbstractEntity
	{
		/// <summary>
		/// Full name
		/// </summary>
		[JsonProperty("name")]
		public string name;

		/// <summary>
		/// Full name kana
		/// </summary>
		[JsonProperty("kana")]
		public string kana;

		/// <summary>
		/// Short name
		/// </summary>
		[JsonProperty("short_name")]
		public string shortName;

		public DuelGameNpcTeamData () : base()
		{
		}
	}
}
