/*
 * Wraps one rival level incentive as a reward product. The setter copies id, product type, number,
 * amount and parameters from the incentive. GetSectionId returns the product's own id, which is
 * the incentive id.
 */
using Obtero.Models.Data;

public class EventRivalSectionProduct : EventSectionProductBase
{
	private RivalLevelIncentiveData _incentive = null;
	public RivalLevelIncentiveData incentive { get { return _incentive; } }

	public override int GetSectionId()
	{
		return id;
	}

	public void SetRivalLevelIncentiveData(RivalLevelIncentiveData incentive)
	{
		_incentive = incentive;
		id = incentive.id;
		productType = incentive.productType;
		productNumber = incentive.productNumber;
		amount = incentive.amount;
		productParameters = incentive.productParameters;
	}
}
