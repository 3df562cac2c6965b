/*
 * One selectable refill option. Setup stores its index, data and callback and draws the ball
 * amount, with the physical cost shown as a negative number. UpdatePhysical masks the item and
 * greys it when the player's physical is below the cost. UpdateCheerBonus toggles the cheer bonus
 * part from the meteor state. A click plays an OK or a can't-tap sound depending on that check,
 * but reports the index either way, so the callback decides what an unaffordable choice does.
 */
using UnityEngine;
using Obtero.Models.Data;

public class MeteorRefillBallItem : MonoBehaviour
{
	public delegate void OnSelect(int index);

	[SerializeField] private UISprite _blackMask;
	[SerializeField] private NumberImage[] _amounts;
	[SerializeField] private UILabel _needPhysicalLabel;
	[SerializeField] private SelectEffect _selectedCursor;

	//応援チャレンジ用
	[SerializeField] private GameObject _cheerBonusRoot;
	[SerializeField] private UISprite _cheerBonusLabel;
	[SerializeField] private NumberImage _cheerBonusBallAmount;

	private int _index;
	private MeteorRefillBallData _refillData;
	private bool _canRefill;
	private OnSelect _onSelect;

	public MeteorRefillBallData refillData
	{
		get
		{
			return _refillData;
		}
	}

	public void Setup(int index, MeteorRefillBallData refillData, OnSelect onSelect)
	{
		_index = index;
		_refillData = refillData;
		_onSelect = onSelect;

		foreach(var amount in _amounts)
		{
			amount.SetNumber(refillData.amount);
		}
		// A cost of 30 shows as -30.
		_needPhysicalLabel.text = string.Format("{0}", -refillData.needPhysical);

		_blackMask.gameObject.SetActive(false);

		// 応援チャレンジの場合
		_cheerBonusRoot.SetActive(refillData.refillType == (int)MeteorRefillBallData.RefillType.Cheer);
		_cheerBonusBallAmount.SetNumber(refillData.bonusCount);

		UpdatePhysical();
		// UpdateCheerBonus replaces the refill-type visibility set just above, so the final state
		// follows the meteor state alone.
		UpdateCheerBonus();
	}

	public void UpdatePhysical()
	{
		// Refilling is allowed when the cost equals physical: a cost of 30 can be paid with 30
		// physical but not with 29.
		_canRefill = (_refillData != null) && !(_refillData.needPhysical > MyUserData.Instance.physical);
		_blackMask.gameObject.SetActive(!_canRefill);

		Color color = _canRefill ? Color.white : Color.gray;
		_cheerBonusBallAmount.color = color;
		_cheerBonusLabel.color = color;

	}

	public void UpdateCheerBonus()
	{
		var meteorState = MeteorLogic.GetState();
		_cheerBonusRoot.SetActive(meteorState.IsEnableEventUniqueAdditionalBonus());
	}

	public void Select(bool isSelect)
	{
		_selectedCursor.Select(isSelect);
	}

	void OnClick()
	{
		Debug.Log("OnClick!!!");
		if (_canRefill)
		{
			SoundManager.Instance.PlaySE(SeId.Button);
		}
		else
		{
			SoundManager.Instance.PlaySE(SeId.CantTap);
		}
		if (_onSelect != null)
		{
			_onSelect(_index);
		}
	}
}
