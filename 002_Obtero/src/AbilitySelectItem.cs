/*
 * Shows one ability as a selectable row. Setup fills the name label and icon, stores the callback
 * and sets the starting selection, and OnClick passes the row's ability to that callback.
 * Selection is drawn by toggling a mask and switching the background between two named colors. The
 * mask's active state is read back as isSelected.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class AbilitySelectItem : BaseScript {

	public delegate void SelectDelegate(AbilityType abilityType);


	[SerializeField] UISprite _abilityIcon;
	[SerializeField] UILabel _abilityName;
	[SerializeField] GameObject _selectedMask;
	[SerializeField] UISprite _background;

	AbilityType _abilityType;
	SelectDelegate _onSelect;

	readonly Color _normalColor = ColorSelector.GetColorByName ("bg_practice_facility_list_item_non_select");
	readonly Color _selectColor = ColorSelector.GetColorByName ("bg_practice_facility_list_item_select");

	public bool
	isSelected {
		get {
			return _selectedMask.activeSelf;
		}
	}

	public AbilityType
	abilityType {
		get {
			return _abilityType;
		}
	}

	public void 
	Setup(AbilityType abilityType, SelectDelegate onSelect, bool isSelected) {
		_abilityType = abilityType;

		_abilityName.text = _abilityType.Label ();

		_abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon (_abilityType);
		_abilityIcon.MakePixelPerfect ();

		_onSelect = onSelect;

		Select (isSelected);
	}

	public void
	Select(bool isSelect) {
		_selectedMask.SetActive (isSelect);
		_background.color = isSelect ? _selectColor : _normalColor;
	}

	void
	OnClick() {
		if(_onSelect != null) {
			_onSelect(_abilityType);
		} 
	}

	/// <summary>
	/// Clears the callback before base Format, so once the row is formatted OnClick does nothing
	/// until Setup stores a new one.
	/// </summary>
	public override void Format () {
		_onSelect = null;
		base.Format ();
	}
}
