/// <summary>
/// Wraps one duel winner incentive row as a reward product by copying its id, product type, number,
/// amount and parameters onto the base fields. The section id it reports is this row's own id.
/// </summary>
public class EventDuelGameRewardSectionProduct : Obtero.Models.Data.EventSectionProductBase
{
	private Obtero.Models.Data.DuelGameWinnerIncentiveData _incentive;
	public Obtero.Models.Data.DuelGameWinnerIncentiveData incentive => _incentive;

	public override int GetSectionId()
	{
		return this.id;
	}
	//使うデータのみ乗せ替えて入れる
	public void SetIncentiveData(Obtero.Models.Data.DuelGameWinnerIncentiveData incentive)
	{
		_incentive = incentive;

		//最低限必要なパラメータをマスタから取ってくる
		this.id = incentive.id;
		this.productType = incentive.productType;
		this.productNumber = incentive.productNumber;
		this.amount = incentive.amount;
		this.productParameters = incentive.productParameters;
	}
}
