using Obtero.Models.Data;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// One avatar equipment slot (cap, face, belt, uniform, emblem): the item worn, with its icon and
/// name, or an empty slot.
/// </summary>
public class EquipItemColumn : MonoBehaviour
{
	[SerializeField]
	private ItemIcon _icon;

	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private GameObject _emptyRoot;

	private UserItemLargeData _item;

	public UserItemLargeData item
	{
		get { return _item; }
	}

	public void Setup(long userId, UserItemLargeData item, FieldingPositionType positionType, int stamina)
	{
		_item = item;
		bool hasItem = item != null && item.item != null;
		_icon.gameObject.SetActive(hasItem);
		_emptyRoot.SetActive(!hasItem);
		_nameLabel.text = hasItem ? item.item.name : string.Empty;
		if (hasItem)
		{
			_icon.SetItemData(item.item);
		}
	}
}
