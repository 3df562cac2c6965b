/*
 * Shows and hides a two-part action menu for equipment screens and runs the set-rename dialogs.
 * Awake wires the detail, equip, remove and change-set buttons to virtual tap handlers for
 * subclasses, records where the left and right button groups rest, and starts with the menu
 * hidden. ShowMenu slides each group from an outer x back to its resting place, and HideMenu
 * clears the shown flags so the next ShowMenu animates again. A rename runs the input dialog, then
 * the subclass's OnInputSetName, then the result dialog, which finally writes the label.
 */
using Holoville.HOTween;
using UnityEngine;

public class EquipSceneBase : SceneRoot
{
	protected const float MENU_BUTTON_OUT_POS = 800f;

	[SerializeField]
	protected UIAtlas _mainAtlas;

	[SerializeField]
	protected GameObject _menuRoot;

	[SerializeField]
	protected Transform _leftButtonRoot;

	[SerializeField]
	protected Transform _rightButtonRoot;

	[SerializeField]
	protected GameObject _equipButtonObj;

	[SerializeField]
	protected GameObject _removeButtonObj;

	[SerializeField]
	protected GameObject _changeSetButtonObj;

	private Button[] _rightButtons = new Button[0];

	/// <summary>
	/// Resting local positions captured in Awake; ShowMenu tweens each group back to these after
	/// moving it out.
	/// </summary>
	private Vector3 _leftButtonBasePosition;

	private Vector3 _rightButtonBasePosition;

	/// <summary>
	/// True while the matching group is shown. ShowMenu sets it and HideMenu clears it, and it
	/// stops the slide-in from replaying on repeated calls.
	/// </summary>
	private bool _isShowLeft;

	private bool _isShowRight;

	[SerializeField]
	private UILabel _setNameLabel;

	public override void Awake()
	{
		base.Awake();
		// The scene file held the menu's left (detail) and right (equip, remove) buttons in the menu root, and wired each button's tap.
		_leftButtonRoot.parent = _rightButtonRoot.parent = _menuRoot.transform;
		_equipButtonObj.transform.parent = _removeButtonObj.transform.parent = _rightButtonRoot;
		GameObject detail = new GameObject("_detailButton"); detail.transform.parent = _leftButtonRoot;
		detail.AddComponent<Button>().onClicked = OnTapDetail; _changeSetButtonObj.AddComponent<Button>().onClicked = OnTapChangeSet;
		_equipButtonObj.AddComponent<Button>().onClicked = OnTapEquip; _removeButtonObj.AddComponent<Button>().onClicked = OnTapRemove;
		if (_leftButtonRoot != null)
		{
			_leftButtonBasePosition = _leftButtonRoot.transform.localPosition;
		}
		if (_rightButtonRoot != null)
		{
			_rightButtonBasePosition = _rightButtonRoot.transform.localPosition;
		}
		// Collects the right-side buttons, inactive ones included, so that ShowMenu can enable or
		// disable all of them. This is skipped when _rightButtonRoot is not assigned.
		if (_rightButtonRoot != null)
		{
			Button[] componentsInChildren = _rightButtonRoot.GetComponentsInChildren<Button>(true);
			_rightButtons = componentsInChildren;
		}
		// Leaves the menu inactive, the change-set button visible and both flags false, so the
		// first ShowMenu slides both groups in.
		HideMenu();
	}

	public override void Format()
	{
		HideMenu();
		base.Format();
	}

	protected virtual void ShowMenu(bool isEquipAction, bool canAction)
	{
		_menuRoot.SetActive(true);
		_changeSetButtonObj.SetActive(false);
		// The left group slides in only on the first call after a hide; later calls leave it where
		// it is.
		if (_leftButtonRoot != null && !_isShowLeft)
		{
			_isShowLeft = true;
			PositionExtension.LocalX(_leftButtonRoot, -800f);
			ShowButton(_leftButtonRoot, _leftButtonBasePosition);
		}
		if (_rightButtonRoot != null)
		{
			// The right group slides again when it is not shown yet or when the needed button is
			// inactive. For example, if it is shown with equip active and a call passes
			// isEquipAction false, remove is found inactive, so the group slides in again with
			// remove in place of equip.
			if (!_isShowRight || (isEquipAction && !_equipButtonObj.activeSelf) || (!isEquipAction && !_removeButtonObj.activeSelf))
			{
				_isShowRight = true;
				PositionExtension.LocalX(_rightButtonRoot, 800f);
				_equipButtonObj.SetActive(isEquipAction);
				_removeButtonObj.SetActive(!isEquipAction);
				ShowButton(_rightButtonRoot, _rightButtonBasePosition);
			}
			Button[] rightButtons = _rightButtons;
			foreach (Button button in rightButtons)
			{
				button.IsEnabled = canAction;
			}
		}
	}

	private void ShowButton(Transform button, Vector3 toPosition)
	{
		HOTween.To(button, 0.25f, new TweenParms().Prop("localPosition", toPosition).Ease(EaseType.EaseOutQuint));
	}

	protected virtual void HideMenu()
	{
		_isShowLeft = false;
		_isShowRight = false;
		_menuRoot.SetActive(false);
		_changeSetButtonObj.SetActive(true);
	}

	protected virtual void OnTapEquip()
	{
	}

	protected virtual void OnTapRemove()
	{
	}

	protected virtual void OnTapDetail()
	{
	}

	protected virtual void OnTapChangeSet()
	{
	}

	protected virtual void OnTapRenameSet()
	{
	}

	protected void PopupSetNameInputDialogWindow(string setName)
	{
		Button.ButtonParams cancelButtonParams = new Button.ButtonParams("btn_brown_txt_nochange", null, SeId.Cancel, false, _mainAtlas, null, null, null);
		Button.ButtonParams execButtonParams = new Button.ButtonParams("btn_white_txt_change", null, SeId.OK, false, _mainAtlas, "btn_l_priority", null, null);
		string newSetName = null;
		UserInputWindow.Open_Feature(Localization.instance.Get("locker_equipment_set_name_input_title"), null, setName, Localization.instance.Get("locker_equipment_set_name_input_note"), 20, delegate(string inputValue)
		{
			// Trimmed input is compared with the original, so surrounding spaces alone count as no
			// change: " A " against "A" gives no rename.
			inputValue = inputValue.Trim();
			if (inputValue != setName)
			{
				newSetName = inputValue;
			}
		}, cancelButtonParams, execButtonParams, UserInputWindow.SubmitButton.Button2, delegate
		{
			// newSetName stays null unless the input callback stored a changed name, so an empty
			// or unchanged entry reports nothing.
			if (!string.IsNullOrEmpty(newSetName))
			{
				OnInputSetName(newSetName);
			}
		});
	}

	protected virtual void OnInputSetName(string setName)
	{
	}

	protected void UpdateSetName(string setName)
	{
		_setNameLabel.text = setName;
	}

	protected void PopupUpdateSetNameResultDialogWindow(string setName)
	{
		// The new name is formatted into the localized message, and the label changes only when
		// the dialog's callback runs, not when the dialog opens.
		string text = string.Format(Localization.instance.Get("locker_equipment_set_rename_success_message"), setName);
		DialogWindow.Open(Localization.instance.Get("locker_equipment_set_rename_success_title"), text, new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, null, SeId.Button), null, delegate
		{
			UpdateSetName(setName);
		});
	}
}
