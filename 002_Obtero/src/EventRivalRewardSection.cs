/*
 * Wraps one rival level incentive as a reward section. Its point is the incentive level and its
 * name is the localized level label. The setter must run first, because it copies the id and event
 * id into the base and feeds GetPoint.
 */
using Obtero.Models.Data;

public class EventRivalRewardSection : EventSectionBase
{
	private RivalLevelIncentiveData _incentive = null;
	public RivalLevelIncentiveData incentive { get { return _incentive; } }

	public override long GetPoint()
	{
		return _incentive.level;
	}

	public override string GetName()
	{
		return string.Format(Localization.instance.Get("event_rival_reward_level"), GetPoint());
	}

	public void SetRivalLevelIncentiveData(RivalLevelIncentiveData incentive)
	{
		_incentive = incentive;
		id = incentive.id;
		eventId = incentive.eventId;
	}
}
