/*
 * Shows one recovery item slot: its icon, its owned count, and a dark mask when none are owned.
 * Setup must run first, and OnClick reports the slot index through onSelect only while the item is
 * usable.
 */
using UnityEngine;
using Obtero.Models.Data;

public class RecoveryPhysicalItem : MonoBehaviour
{
	public delegate void OnSelect(int index);
	public OnSelect onSelect;

	[SerializeField] private ItemIcon _itemIcon;
	[SerializeField] private SelectEffect _selection;
	[SerializeField] private NumberImage _havingAmount;
	[SerializeField] private UIWidget _blackMask; 
	
	private int _index;
	private bool _canUseItem;

	public void Setup(int index, int itemId, int havingAmount)
	{
		_index = index;
		_itemIcon.SetItemData(itemId);
		_havingAmount.SetNumber(havingAmount);
		_canUseItem = havingAmount > 0;
		_blackMask.gameObject.SetActive(!_canUseItem);
	}

	public void Select(bool isSelect)
	{
		_selection.Select(isSelect);
	}

	private void OnClick()
	{
		// An unusable slot only plays the refusal sound and leaves the selection unchanged.
		if(_canUseItem)
		{
			SoundManager.Instance.PlaySE(SeId.Button);
			if(onSelect != null) onSelect(_index);
		}
		else
		{
			SoundManager.Instance.PlaySE(SeId.CantTap);
		}
	}
}
