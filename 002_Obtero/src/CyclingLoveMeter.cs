/*
 * Shows progress toward the next incentive level of the event's BP points. Setup caches the shared
 * state and point data, then ShowIncentive looks up the level section in master data and fills the
 * heart with incentivePoint over the section's point. It shows the floored percent and takes the
 * section's first non-null product as the bonus item. ShowItemDetail opens an item dialog for that
 * product.
 */
using UnityEngine;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.State;

public class CyclingLoveMeter : MonoBehaviour
{
	public delegate void CompleteDelegate();

	[SerializeField]
	private UISprite _loveMeterHeart;

	[SerializeField]
	private NumberImageTweener _loveMeterPercentNum;

	[SerializeField]
	private ItemIcon _bonusItemIcon;

	[SerializeField]
	private UILabel _bonusItemName;

	[SerializeField]
	private BoxCollider _itemCollider;

	private CyclingState _state;

    private EventPointIncentiveSectionProductLargeData _incentiveProduct;
	private UserEventPointWithIncentiveLevelData _lovePointData;
	private long _levelUpPoint;

	public void Setup (UserEventPointWithIncentiveLevelData lovePointData)
	{
		_state = CyclingLogic.GetState();
		_lovePointData = lovePointData;
		ShowIncentive(_lovePointData);
	}

    public void ShowIncentive(UserEventPointWithIncentiveLevelData pointData)
    {
		// Setup must run first, because _state supplies the event id here.
		var nextSection = MasterDataManager.GetEventPointIncentiveLevelSection(
			_state.eventId.Value, EventPointType.BP, pointData.incentiveLevel);
		_levelUpPoint = nextSection.point;
		// The float cast avoids integer division: 30 of 120 gives 0.25, a quarter-filled heart and
		// 25 shown.
		var percent = (float)pointData.incentivePoint / _levelUpPoint;
		SetLoveMeter(percent);

		_incentiveProduct = GetNextIncentive(nextSection);
		// With no product, the icon and name keep whatever they showed before.
		if (_incentiveProduct != null)
		{
			_bonusItemIcon.SetData(_incentiveProduct);
			_bonusItemName.text = _incentiveProduct.GetProductNameWithOutAmount();
		}
	}

	private void ShowItemDetail()
	{
		var param = new ItemDialogWindow.WindowParams(_incentiveProduct);
		Beltelio.Singleton<SceneManager>.Instance.AddScene<ItemDialogWindow>(null, param);
	}

	public void SetLoveMeter(float percent)
	{
		_loveMeterHeart.fillAmount = percent;
		// FloorToInt truncates, so 0.999 shows 99 and 100 appears only once percent reaches 1.
		_loveMeterPercentNum.SetNumber((long)Mathf.FloorToInt(percent * 100));
	}

	public void SetColliderEnable(bool enable)
	{
		if (_itemCollider != null)
		{
			_itemCollider.enabled = enable;
		}
	}

	private EventPointIncentiveSectionProductLargeData GetNextIncentive(EventPointIncentiveSectionLargeData nextSection)
	{
        EventPointIncentiveSectionProductLargeData nextIncentive = null;
        if (nextSection != null)
        {
            var nextSectionProducts = nextSection.GetProducts();
            if (nextSectionProducts != null && nextSectionProducts.Count > 0)
            {
                // Takes the first non-null entry in list order; null entries are skipped.
                foreach (var nextSectionProduct in nextSectionProducts)
                {
                    if (nextSectionProduct != null)
                    {
                        nextIncentive = nextSectionProduct;
                        break;
                    }
                }
            }
        }
        return nextIncentive;
	}
}
