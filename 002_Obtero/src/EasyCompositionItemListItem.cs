/*
 * Fills one candidate row from its Param: the base item's icon, name, equip labels and experience
 * bar, the extension's icon and equip label, the skill names marked when the extension would level
 * them up, and an ability table. SetUp hands the param to UpDateListItem, which rebuilds the row
 * each time. The extension comes either from an extension game item, checked first here, or from a
 * bare extension record. A row whose base item has full extension slots is recolored and loses its
 * select callback. Tapping the extension icon opens a detail view on top of the list.
 */
using System;
using System.Collections.Generic;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class EasyCompositionItemListItem : ListItemBase
{
	[SerializeField]
	private ShirinkWidthLabel _baseItemName;

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private ItemIcon _extensionIcon;

	[SerializeField]
	private EasyCompositionAbilityTable _abilityTable;

	[SerializeField]
	private ShirinkWidthLabel _normalSkillName;

	[SerializeField]
	private ShirinkWidthLabel _activeSkillName;

	[SerializeField]
	private UISprite _equipedSprite;

	[SerializeField]
	private UISprite _equipedExSprite;

	[SerializeField]
	private UISprite _equippedTxtSprite;

	[SerializeField]
	private UISlider _experienceSlider;

	[SerializeField]
	private GameObject _experienceMax;

	private EasyCompositionItemListItem.Param _param;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the extension's icon
		WireTaps(new GameObject[] { _extensionIcon.gameObject }, new string[] { "OnClickExItem" });
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		this.UpDateListItem();
	}

	private void UpDateListItem()
	{
		// Without a param the icons show error data and the main equip label is hidden before
		// returning.
		if (this.listItemParam == null)
		{
			this._itemIcon.SetErrorData();
			this._extensionIcon.SetErrorData();
			this._equipedSprite.gameObject.SetActive(false);
			return;
		}
		this._param = (EasyCompositionItemListItem.Param)this.listItemParam;
		UserGameItemLargeData gameItem = this._param.gameItem;
		this._itemIcon.isDisplayLockIcon = true;
		this._itemIcon.SetGameItemData(gameItem);
		Color white = Color.white;
		// This defaults to a new empty object, so the skill comparisons below still run when the
		// row has no extension.
		UserExtensionLargeData userExtensionLargeData = new UserExtensionLargeData();
		// Unlike the dialog window, the extension game item takes precedence over extensionData
		// here.
		if (this._param.extensionGameItem != null)
		{
			this._extensionIcon.SetGameItemData(this._param.extensionGameItem);
			// For example, 40 of 100 experience grays the extension icon, and 100 of 100 keeps it
			// white.
			if (this._param.extensionGameItem.experiencePoint < this._param.extensionGameItem.gameItem.maxExperiencePoint)
			{
				white = Color.gray;
			}
			else
			{
				white = Color.white;
			}
			userExtensionLargeData = this._param.extensionGameItem.GetExtensionData();
		}
		else if (this._param.extensionData != null)
		{
			this._extensionIcon.SetExtensionData(this._param.extensionData);
			white = Color.white;
			userExtensionLargeData = this._param.extensionData;
		}
		this._extensionIcon.iconColor = white;
		this._extensionIcon.backgroundColor = white;
		this._extensionIcon.extensionsColor = white;
		this._extensionIcon.gradeStarsColor = white;
		bool showEquipedLabel = true;
		// Main or sub equip comes before set registration, matching the dialog's label rules.
		if (gameItem.isEquipped)
		{
			if (gameItem.IsMainEquiped())
			{
				this._equipedSprite.spriteName = "label_equiped_main";
			}
			else
			{
				this._equipedSprite.spriteName = "label_equiped_sub";
			}
			this._equipedSprite.MakePixelPerfect();
		}
		else if (gameItem.isRegisteredEquipmentSet)
		{
			this._equipedSprite.spriteName = "label_equiped_set";
			this._equipedSprite.MakePixelPerfect();
		}
		else
		{
			showEquipedLabel = false;
		}
		this._equipedSprite.gameObject.SetActive(showEquipedLabel);
		bool showEquipedExLabel = true;
		if (this._param.extensionGameItem != null && this._param.extensionGameItem.isEquipped)
		{
			if (this._param.extensionGameItem != null && this._param.extensionGameItem.IsMainEquiped())
			{
				this._equipedExSprite.spriteName = "label_equiped_main";
			}
			else
			{
				this._equipedExSprite.spriteName = "label_equiped_sub";
			}
			this._equipedExSprite.MakePixelPerfect();
		}
		else if (this._param.extensionGameItem != null && this._param.extensionGameItem.isRegisteredEquipmentSet)
		{
			this._equipedExSprite.spriteName = "label_equiped_set";
			this._equipedExSprite.MakePixelPerfect();
		}
		else
		{
			showEquipedExLabel = false;
		}
		this._equipedExSprite.gameObject.SetActive(showEquipedExLabel);
		// GrayOut also clears the param's onSelect.
		if (gameItem.IsFullExtensionSlot())
		{
			this.GrayOut();
		}
		if (this._equippedTxtSprite != null)
		{
			// This optional text sprite follows the extension label's visibility.
			this._equippedTxtSprite.gameObject.SetActive(showEquipedExLabel);
		}
		if (gameItem != null)
		{
			bool normalSkillLevelsUp = false;
			if (userExtensionLargeData != null)
			{
				normalSkillLevelsUp = this.CheckLevelUp(gameItem.normalSkillData, userExtensionLargeData.normalSkillData);
			}
			string arg = "easy_composition_skill";
			if (normalSkillLevelsUp)
			{
				arg = "easy_composition_skill_levelup";
			}
			// The text receives the name, the current level and level + 1, which stays null when
			// the level is null; for example, level 3 passes 3 and 4, and the levelup template is
			// used only when CheckLevelUp is true.
			this._normalSkillName.text = ((gameItem.normalSkillData == null) ? Localization.instance.Get("easy_composition_skill_none") : string.Format(Localization.instance.Get(arg), gameItem.normalSkillData.name, gameItem.normalSkillData.level, (gameItem.normalSkillData.level == null) ? null : new int?(gameItem.normalSkillData.level.Value + 1)));
			bool activeSkillLevelsUp = false;
			if (userExtensionLargeData != null)
			{
				activeSkillLevelsUp = this.CheckLevelUp(gameItem.activeSkillData, userExtensionLargeData.activeSkillData);
			}
			arg = "easy_composition_skill";
			if (activeSkillLevelsUp)
			{
				arg = "easy_composition_skill_levelup";
			}
			this._activeSkillName.text = ((gameItem.activeSkillData == null) ? Localization.instance.Get("easy_composition_skill_none") : string.Format(Localization.instance.Get(arg), gameItem.activeSkillData.name, gameItem.activeSkillData.level, (gameItem.activeSkillData.level == null) ? null : new int?(gameItem.activeSkillData.level.Value + 1)));
			this._baseItemName.text = ((gameItem.gameItem == null) ? string.Empty : gameItem.gameItem.name);
		}
		// The bar shows experience as a fraction of the maximum, so 40 of 100 gives 0.4, and the
		// max marker appears at or above the maximum; zero experience hides both.
		if (gameItem.experiencePoint > 0)
		{
			this._experienceSlider.gameObject.SetActive(true);
			this._experienceSlider.value = (float)gameItem.experiencePoint / (float)gameItem.gameItem.maxExperiencePoint;
			this._experienceMax.SetActive(gameItem.experiencePoint >= gameItem.gameItem.maxExperiencePoint);
		}
		else
		{
			this._experienceMax.SetActive(false);
			this._experienceSlider.gameObject.SetActive(false);
		}
		// The table starts on base values; passing false shows the extension's values.
		this.UpdateAbilityTable(true);
	}

	/// <summary>
	/// Returns true only when the skill that composition would yield is the item skill's next level
	/// in master data.
	/// </summary>
	private bool CheckLevelUp(SkillData itemSkillData, SkillData extensionSkillData)
	{
		SkillData skillData = this.GetSkillData(itemSkillData, extensionSkillData);
		if (skillData == null)
		{
			return false;
		}
		// itemSkillData is non-null here because GetSkillData returns null only for a null item
		// skill.
		SkillData nextLevelSkillData = MasterDataManager.GetNextLevelSkillData(itemSkillData.id);
		return nextLevelSkillData != null && skillData.id == nextLevelSkillData.id;
	}

	/// <summary>
	/// Resolves the skill that composition would yield: the next level when both skills are in the
	/// same series, the item's level is not above the extension's, and a next level exists;
	/// otherwise the item skill is unchanged.
	/// </summary>
	private SkillData GetSkillData(SkillData itemSkillData, SkillData extensionSkillData)
	{
		if (itemSkillData == null)
		{
			return null;
		}
		if (extensionSkillData == null)
		{
			return itemSkillData;
		}
		if (itemSkillData.series != extensionSkillData.series)
		{
			return itemSkillData;
		}
		int? itemLevel = itemSkillData.level;
		int? extensionLevel = extensionSkillData.level;
		// For example, item level 2 and extension level 2 in one series give the next-level skill,
		// while extension level 1 gives back the item skill.
		return (itemLevel != null && extensionLevel != null && itemLevel.GetValueOrDefault() <= extensionLevel.GetValueOrDefault() && MasterDataManager.GetNextLevelSkillData(itemSkillData.id) != null) ? MasterDataManager.GetNextLevelSkillData(itemSkillData.id) : itemSkillData;
	}

	public void UpdateAbilityTable(bool isBase = true)
	{
		// The row's abilities follow the main player's fielding position, so abilityValues lines
		// up index by index with this type list.
		AbilityType[] abilityTypeList = MyUserData.Instance.mainPlayer.fieldingPositionType.GetAbilityTypeList();
		KeyValuePair<AbilityType, int>[] abilityValues = new KeyValuePair<AbilityType, int>[abilityTypeList.Length];
		for (int i = 0; i < abilityTypeList.Length; i++)
		{
			AbilityType key = abilityTypeList[i];
			int abilityValue = 0;
			if (isBase)
			{
				abilityValue = this._param.gameItem.GetAbilityValue(key);
			}
			else if (this._param.extensionData != null)
			{
				abilityValue = this._param.extensionData.GetAbilityValue(key);
			}
			else if (this._param.extensionGameItem != null)
			{
				abilityValue = this._param.extensionGameItem.GetExtensionData().GetAbilityValue(key);
			}
			abilityValues[i] = new KeyValuePair<AbilityType, int>(key, abilityValue);
		}
		this._abilityTable.Setup(isBase, abilityValues);
	}

	private void GrayOut()
	{
		// Passing true includes inactive children, so hidden parts get the disabled color too.
		ColorSelector[] componentsInChildren = base.GetComponentsInChildren<ColorSelector>(true);
		foreach (ColorSelector colorSelector in componentsInChildren)
		{
			colorSelector.ColorName = "btn_disable";
		}
		this._abilityTable.color = Color.gray;
		// Clearing onSelect on the shared param means taps on this row stop reaching the list's
		// select handler.
		this.listItemParam.onSelect = null;
	}

	public void OnClickExItem()
	{
		EasyCompositionItemListItem.Param param = (EasyCompositionItemListItem.Param)this.listItemParam;
		// When neither extension source is set, the tap does nothing.
		if (param.extensionGameItem != null)
		{
			this.ShowGameItemDetail(param.extensionGameItem);
		}
		else if (param.extensionData != null)
		{
			ExtensionDialogWindow.WindowParam windowParam = new ExtensionDialogWindow.WindowParam(SpriteNameUtil.ColorType.Default, false, false, null)
			{
				userExtension = param.extensionData,
				positionType = MyUserData.Instance.mainPlayer.fieldingPositionType
			};
			SceneManager.Instance.AddScene<ExtensionDialogWindow>(null, windowParam, false);
		}
	}

	private void ShowGameItemDetail(UserGameItemLargeData gameItem)
	{
		PlayerLargeData mainPlayer = MyUserData.Instance.mainPlayer;
		EquipItemDialogWindow.GameItemWindowParams gameItemWindowParams = new EquipItemDialogWindow.GameItemWindowParams(mainPlayer.fieldingPositionType, mainPlayer.GetLeagueSyncAbility<PlayerLargeData>(), gameItem, mainPlayer, null, null, false, false);
		// Unlike the dialog window, the detail opens on top without closing the list or setting a
		// close handler.
		SceneManager.Instance.AddScene<EquipItemDialogWindow>(null, gameItemWindowParams, false);
	}

	/// <summary>
	/// Passes the data set to the base param as its data and keeps its own reference for the typed
	/// accessors below.
	/// </summary>
	public class Param : ListItemParam
	{
		public Param(TrainingRoomGameItemDataSet trainingRoomGameItem, Action<object> callback, Action<object> onLongSelect) : base(trainingRoomGameItem, callback, onLongSelect)
		{
			this._trainingRoomGameItem = trainingRoomGameItem;
		}

		public UserGameItemLargeData gameItem
		{
			get
			{
				return this._trainingRoomGameItem.gameItem;
			}
			set
			{
				this._trainingRoomGameItem.gameItem = value;
			}
		}

		public UserExtensionLargeData extensionData
		{
			get
			{
				return this._trainingRoomGameItem.extensionData;
			}
			set
			{
				this._trainingRoomGameItem.extensionData = value;
			}
		}

		public UserGameItemLargeData extensionGameItem
		{
			get
			{
				return this._trainingRoomGameItem.extensionGameItem;
			}
			set
			{
				this._trainingRoomGameItem.extensionGameItem = value;
			}
		}

		private TrainingRoomGameItemDataSet _trainingRoomGameItem = new TrainingRoomGameItemDataSet();
	}
}
