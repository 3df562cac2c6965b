/*
 * Meteor UI element whose HitValue only passes through to MeteorUIBase.
 */
using Beltelio;
using Obtero.Models.State;

public class MeteorItemUI : MeteorUIBase
{
	public override void HitValue(long value, long bonus = 0, long? max = null)
	{
		base.HitValue(value, bonus, max);
	}
}
