using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team event cheer with the player who gave it.</summary>
	[Serializable]
	public class TeamEventCheerDetailData : TeamEventCheerLargeData
	{
		[JsonProperty("player")]
		public PlayerMinimumData player;

		public TeamEventCheerDetailData() {}

		/// <summary>Copies every field of the plain cheer; player keeps its value.</summary>
		public virtual void Merge(TeamEventCheerLargeData data)
		{
			this.id = data.id;
			this.createdAt = data.createdAt;
			this.updatedAt = data.updatedAt;
			this.teamId = data.teamId;
			this.type = data.type;
			this.userId = data.userId;
			this.eventId = data.eventId;
			this.ratio = data.ratio;
			this.expiredAt = data.expiredAt;
		}

		public virtual void Merge(TeamEventCheerDetailData data)
		{
			Merge((TeamEventCheerLargeData)data);
			this.player = data.player;
		}
	}
}
