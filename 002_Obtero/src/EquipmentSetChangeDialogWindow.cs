/*
 * A modal list that lets the user pick an equipment set to switch to. Open copies the sets into a
 * scene parameter for the scene manager, which comes back through InitWithParam; StartScene fills
 * the list and disables the decide button. Once the popup completes, the equipped set is
 * preselected, and tapping a set that is not equipped enables decide. onChange fires from OnClose
 * only after decide was pressed for a set that is not already equipped.
 */
using Beltelio;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentSetChangeDialogWindow : WindowSceneRoot
{
	private class SceneParam
	{
		public List<UserEquipmentSetEntity> equipmentSetList;

		public OnChange onChange;
	}

	public delegate void OnChange(UserEquipmentSetEntity equipmentSet);

	[SerializeField]
	private ListContainer _listContainer;

	[SerializeField]
	private Button _decideButton;

	private SceneParam _sceneParam;

	private EquipmentSetListItem _selectedListItem;

	private bool _isChange;

	public static void Open<T>(List<T> equipmentSetList, OnChange onChange) where T : UserEquipmentSetEntity
	{
		// Copied into a list of the base type, because List<T> cannot be assigned to
		// List<UserEquipmentSetEntity>.
		List<UserEquipmentSetEntity> list = new List<UserEquipmentSetEntity>();
		foreach (T equipmentSet in equipmentSetList)
		{
			list.Add(equipmentSet);
		}
		SceneParam sceneParam = new SceneParam();
		sceneParam.equipmentSetList = list;
		sceneParam.onChange = onChange;
		SceneParam dialogParam = sceneParam;
		Singleton<SceneManager>.Instance.AddScene<EquipmentSetChangeDialogWindow>(null, dialogParam);
	}

	public override void Awake()
	{
		base.Awake();
		// as the prefab held and wired: the list's row prefab, and the decide and cancel buttons
		_listContainer.SetListItemPrefab(Resources.Load<EquipmentSetListItem>("EquipmentSetListItem"));
		WireTaps(new GameObject[] { _decideButton.gameObject }, new string[] { "OnTapDecide" });
		WireTaps("OnTapCancel");
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		if (sceneParam is SceneParam)
		{
			_sceneParam = sceneParam as SceneParam;
		}
	}

	public override void StartScene()
	{
		List<ListItemParam> list = new List<ListItemParam>();
		foreach (UserEquipmentSetEntity equipmentSet in _sceneParam.equipmentSetList)
		{
			list.Add(new EquipmentSetListItem.Param(equipmentSet, OnTapListItem));
		}
		_listContainer.Set<EquipmentSetListItem>(list);
		// Decide stays disabled until a set that is not equipped is tapped.
		_decideButton.IsEnabled = false;
		base.StartScene();
	}

	protected override void OnPopupCompleted()
	{
		foreach (EquipmentSetListItem item in _listContainer.items)
		{
			// The equipped row is highlighted once the popup completes, and each row gets a
			// drag-scroll component if it lacks one.
			if (item.equipmentSet.isEquipped)
			{
				SelectItem(item);
			}
			UIDragScrollView uIDragScrollView = item.gameObject.GetComponent<UIDragScrollView>();
			if (uIDragScrollView == null)
			{
				item.gameObject.AddComponent<UIDragScrollView>();
			}
		}
		base.OnPopupCompleted();
	}

	public override void Format()
	{
		_sceneParam = null;
		_isChange = false;
		_selectedListItem = null;
		base.Format();
	}

	private void OnTapListItem(object obj)
	{
		UserEquipmentSetEntity userEquipmentSetEntity = (UserEquipmentSetEntity)obj;
		EquipmentSetListItem listItem = GetListItem(userEquipmentSetEntity);
		SelectItem(listItem);
		// Tapping the equipped set still moves the highlight but disables decide.
		_decideButton.IsEnabled = !userEquipmentSetEntity.isEquipped;
	}

	private void SelectItem(EquipmentSetListItem targetListItem)
	{
		// Selecting the row that is already highlighted, or a null row, changes nothing.
		if (targetListItem != null && _selectedListItem != targetListItem)
		{
			if (_selectedListItem != null)
			{
				_selectedListItem.HideSelectEffect();
			}
			_selectedListItem = targetListItem;
			_selectedListItem.ShowSelectEffect();
		}
	}

	private EquipmentSetListItem GetListItem(UserEquipmentSetEntity equipmentSet)
	{
		foreach (EquipmentSetListItem item in _listContainer.items)
		{
			if (item.equipmentSet == equipmentSet)
			{
				return item;
			}
		}
		return null;
	}

	private void OnTapCancel()
	{
		Close();
	}

	private void OnTapDecide()
	{
		if (_selectedListItem != null && !_selectedListItem.equipmentSet.isEquipped)
		{
			_isChange = true;
			Close();
		}
	}

	protected override void OnClose()
	{
		// All conditions are checked again at close; cancel and back leave _isChange false, so
		// onChange is not called.
		if (_isChange && _selectedListItem != null && !_selectedListItem.equipmentSet.isEquipped && _sceneParam != null && _sceneParam.onChange != null)
		{
			_sceneParam.onChange(_selectedListItem.equipmentSet);
		}
		base.OnClose();
	}

	/// <summary>
	/// Back is handled as cancel and always reports that it was handled.
	/// </summary>
	public override bool TryClose()
	{
		OnTapCancel();
		return true;
	}
}
