/*
 * Adds no data of its own to RaidBaseData. Merge copies every field declared there, id included,
 * from another instance.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;

	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// レイドイベント情報
	/// </summary>
	[Serializable]
	public partial class RaidLargeData : RaidBaseData
	{
		/// <summary>
		/// All eleven RaidBaseData values are overwritten. data must not be null, since each line
		/// reads from it.
		/// </summary>
		public virtual void Merge(RaidBaseData data)
		{
			id = data.id;
			eventId = data.eventId;
			boss = data.boss;
			name = data.name;
			level = data.level;
			life = data.life;
			pointType = data.pointType;
			point = data.point;
			difficulty = data.difficulty;
			background = data.background;
			stageEffect = data.stageEffect;
		}
	}
}
