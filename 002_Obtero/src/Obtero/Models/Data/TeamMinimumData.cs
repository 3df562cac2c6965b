using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Smallest team record: id, name and block. Block and league names are looked up in the
	/// master data from blockId.
	/// </summary>
	[Serializable]
	public class TeamMinimumData : AbstractEntity, IdentifiableEntity
	{
		/// <summary>The unit every school name carries.</summary>
		private const string SchoolUnit = "高校";

		[JsonProperty("id")]
		public virtual int id { get; set; }

		[JsonProperty("name")]
		public string name;

		[JsonProperty("block_id")]
		public int blockId;

		[JsonIgnore]
		public string fullName {
			get { return GetFullName(name); }
		}

		[JsonIgnore]
		public BlockMinimumData block {
			get { return MasterDataManager.GetBlockData(blockId); }
		}

		[JsonIgnore]
		public string blockName {
			get { var blockData = block; return blockData != null ? blockData.name : string.Empty; }
		}

		[JsonIgnore]
		public string shortBlockName {
			get { var blockData = block; return blockData != null ? blockData.GetShortName() : string.Empty; }
		}

		public int GetLeagueId()
		{
			var blockData = block;
			return blockData != null ? blockData.leagueId : 0;
		}

		public LeagueMinimumData GetLeague()
		{
			return MasterDataManager.GetLeagueData(GetLeagueId());
		}

		/// <summary>A name that already ends with the school unit needs no unit after it.</summary>
		public bool NeedSchoolUnit()
		{
			return string.IsNullOrEmpty(name) || !name.EndsWith(SchoolUnit);
		}

		public static string GetFullName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.EndsWith(SchoolUnit)) {
				return name;
			}
			return name + SchoolUnit;
		}
	}
}
