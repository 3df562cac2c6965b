/*
 * Adapts a showdown level reward tier to EventSectionBase, using the level as its point value and
 * as the number inserted into its localized name.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{

	[Serializable]
	public class ShowdownLevelIncentiveSectionLargeData : EventSectionBase
	{
		public ShowdownLevelIncentiveSectionLargeData() { }

		[JsonProperty("level")]
		public int level;

		public virtual void Merge(EventSectionBase data)
		{
			id = data.id;
			eventId = data.eventId;
		}

		public override long GetPoint()
		{
			return level;
		}

		public override string GetName()
		{
			return String.Format(Localization.instance.Get("event_ranking_reward_showdown_level_name"), level);
		}
	}

}
