/*
 * Shows one practice facility as a selectable slot. SetUp takes a UserFacilityLargeData from the
 * list parameter, switches the slot to its in-use look and fills icon, ability icon, name, level,
 * coin cost and experience gauge. A tap does not change the slot itself: OnClick reports the
 * opposite of the current selection through the param's onSelect callback, and the receiver
 * decides whether to call Select to apply it. Select drives the mark, icon alpha, background
 * colour and the icon's Animation, which Awake adds.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class PracticeFacilityListItem : ListItemBase
{
	[SerializeField]
	private GameObject _useRoot;

	[SerializeField]
	private GameObject _unuseRoot;

	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UISprite _facilityIcon;

	[SerializeField]
	private UILabel _facilityName;

	[SerializeField]
	private UISprite _abilityIcon;

	[SerializeField]
	private NumberImage _facilityLevel;

	[SerializeField]
	private NumberImage[] _facilityCoins;

	[SerializeField]
	private UISlider _facilityLevelSlider;

	[SerializeField]
	private GameObject _selectMark;

	private bool _isSelected;

	private UserFacilityLargeData _userFacility;

	/// <summary>
	/// Both colours are looked up once per instance when it is created; Select only swaps between
	/// them.
	/// </summary>
	private readonly Color _normalColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_non_select");

	private readonly Color _selectColor = ColorSelector.GetColorByName("bg_practice_facility_list_item_select");

	public override void Awake()
	{
		// The prefab's facility icon carried its Animation.
		_facilityIcon.gameObject.AddComponent<Animation>();
		base.Awake();
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		// SetUse(true) comes first so a slot that earlier showed its unused look is switched back
		// before it is filled.
		this.SetUse(true);
		this._userFacility = (UserFacilityLargeData)listItemParam.val;
		this.UpdateUI();
	}

	private void UpdateUI()
	{
		this._facilityIcon.spriteName = this._userFacility.GetImageName();
		this._facilityIcon.MakePixelPerfect();
		AbilityType abilityType = this._userFacility.GetFacility().abilityType;
		this._abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(abilityType);
		this._abilityIcon.MakePixelPerfect();
		this._facilityName.text = this._userFacility.GetFacilityName();
		this._facilityLevel.SetNumber((long)this._userFacility.level);
		// Every coin image shows the same cost, the facility effect's necessaryCoin.
		foreach (NumberImage coinImage in this._facilityCoins)
		{
			coinImage.SetNumber((long)this._userFacility.GetFacilityEffect().necessaryCoin);
		}
		float experience = this._userFacility.currentExperienceGauge;
		this._facilityLevelSlider.value = experience;
	}

	public void SetUse(bool isUse)
	{
		// With the collider off, an unused slot takes no taps, so OnClick cannot fire for it.
		base.collider.enabled = isUse;
		this._useRoot.SetActive(isUse);
		this._unuseRoot.SetActive(!isUse);
	}

	public void Select(bool isSelect, bool isPlayAnimation = true)
	{
		this._isSelected = isSelect;
		this._selectMark.SetActive(isSelect);
		this._facilityIcon.alpha = (isSelect ? 1f : 0.5f);
		this._background.color = (isSelect ? this._selectColor : this._normalColor);
		// Callers pass isPlayAnimation false to restore a saved selection quietly; the animation
		// plays only when a selection is turned on.
		if (isSelect && isPlayAnimation)
		{
			this._facilityIcon.GetComponent<Animation>().Play();
		}
	}

	public override void OnClick()
	{
		if (this.listItemParam.onSelect != null)
		{
			PracticeFacilityListItem.SelectInfo selectInfo = new PracticeFacilityListItem.SelectInfo(this, this._userFacility, !this._isSelected);
			this.listItemParam.onSelect(selectInfo);
		}
	}

	public class SelectInfo
	{
		public bool isSelect;

		public UserFacilityLargeData userFacility;

		public PracticeFacilityListItem listItem;

		public SelectInfo(PracticeFacilityListItem listItem, UserFacilityLargeData userFacility, bool isSelect)
		{
			this.listItem = listItem;
			this.userFacility = userFacility;
			this.isSelect = isSelect;
		}
	}
}
