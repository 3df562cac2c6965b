/*
 * Draws the ability rows and the two skill names for an item and extension pair in the training
 * room. There are two modes: SetUpChangeGameItemAbility previews the extension abilities a game
 * item would give, and SetUpSubmitAbility shows the item's own values, plus the extension's values
 * when an extension is given. GetSkillData chooses the skill to show. When the item's and
 * extension's skills share a series and the extension's level is at least the item's, that is the
 * item skill's next level; otherwise it is the item's own skill. Tapping a skill name opens its
 * detail dialog, through the openSkillDetailDialog delegate when one is assigned.
 */
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class TrainingRoomExtensionAbility : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private ExtensionAbilityContents[] _abilityContents;

	[SerializeField]
	private UILabel _extensionNormalSkillName;

	[SerializeField]
	private UILabel _extensionActiveSkillName;

	[SerializeField]
	private UILabel _gameItemName;

	private UserGameItemLargeData _gameItem;
	private UserExtensionLargeData _extension;

	/// <summary>
	/// Lets the owning screen replace the default skill detail dialog; when it is left null,
	/// OpenSkillDetailDialogInternal is used.
	/// </summary>
	public delegate void OpenSkillDetailDialog(SkillData skillData);
	public OpenSkillDetailDialog openSkillDetailDialog { get; set; }

	public override void Awake()
	{
		base.Awake();
		// The prefab file held a row for each of the four practice abilities.
		if (_abilityContents.Length == 0)
		{
			_abilityContents = new ExtensionAbilityContents[4];
			for (int i = 0; i < 4; i++) _abilityContents[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("ExtensionAbilityContents")).GetComponent<ExtensionAbilityContents>();
		}
		// as the prefab wired: the normal and active skill names open their detail
		WireTaps(new GameObject[] { _extensionNormalSkillName.gameObject, _extensionActiveSkillName.gameObject }, new string[] { "OnTapNormalSkill", "OnTapActiveSkill" });
	}

	/// <summary>
	/// エクステンションを付けた場合の能力表示を生成
	/// </summary>
	public void SetUpChangeGameItemAbility (UserGameItemLargeData gameItem)
	{
		_gameItem = gameItem;
		if (_gameItemName != null) {
			_gameItemName.gameObject.SetActive(false);
		}

		var abilityTypes = MyUserData.Instance.mainPlayer.positionData.abilityTypesForPractice;
		// Rows are matched by index with the player's practice ability types, so the row array
		// must hold at least as many rows as there are types.
		for (int i = 0; i < abilityTypes.Count; i++) {
			AbilityType type = abilityTypes [i];

			// This mode shows only the extension value the item would give for each ability.
			_abilityContents [i].SetUpExtensionAbility (gameItem.GetExtensionAbility (type));
			_abilityContents [i].SetUpAbilityIcon (type);
		}
		SkillNameSet (gameItem);
	}

	/// <summary>
	/// エクステンションを外す場合の能力表示を生成
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	/// <param name="extension">Extension.</param>
	public void SetUpSubmitAbility (UserGameItemLargeData gameItem, UserExtensionLargeData extension)
	{
		_gameItem = gameItem;
		_extension = extension;

		if (_gameItemName != null) {
			_gameItemName.gameObject.SetActive(true);

			string itemName = gameItem.gameItem.name;
			itemName += (extension == null) ? Localization.instance.Get ("training_room_extension_ability_before") : Localization.instance.Get ("training_room_extension_ability_after"); 

			_gameItemName.text = itemName;
		}

		var abilityTypes = MyUserData.Instance.mainPlayer.positionData.abilityTypesForPractice;
		for (int i = 0; i < abilityTypes.Count; i++) {
			AbilityType type = abilityTypes [i];

			// ユーザーアイテムの能力
			_abilityContents [i].SetUpGameItemAbility (gameItem.GetAbilityValue (type), extension == null);
			_abilityContents [i].SetUpAbilityIcon (type);
			_abilityContents [i].ExtensionAbilityActiveChange (extension != null);

			// エクステンションの能力
			if (extension != null) {
				_abilityContents [i].SetUpExtensionAbility (extension.GetAbilityValue (type));
			}
		}

		// エクステンションによる特技の変化表示
		SkillNameSet (gameItem, extension);
	}

	private void SkillNameSet(UserGameItemLargeData gameItem, UserExtensionLargeData extension = null)
	{
		// Both labels go back to the base colour on every call, so a white level-up highlight from
		// an earlier item does not carry over.
		_extensionNormalSkillName.color = ColorSelector.GetColorByName("txt_12");
		_extensionActiveSkillName.color = ColorSelector.GetColorByName("txt_12");

		if (extension == null) {
			_extensionNormalSkillName.text = gameItem.normalSkillData != null ? gameItem.normalSkillData.skillNameWithLv : Localization.instance.Get ("no_skill_data");
			_extensionActiveSkillName.text = gameItem.activeSkillData != null ? gameItem.activeSkillData.skillNameWithLv : Localization.instance.Get ("no_skill_data");
		} else {
			bool isSkillLevelUp;

			_extensionNormalSkillName.text = GetSkillName(gameItem.normalSkillData, extension.normalSkillData, out isSkillLevelUp);
			if (isSkillLevelUp) {
				_extensionNormalSkillName.color = UnityEngine.Color.white;
			}

			_extensionActiveSkillName.text = GetSkillName(gameItem.activeSkillData, extension.activeSkillData, out isSkillLevelUp);
			if (isSkillLevelUp) {
				_extensionActiveSkillName.color = UnityEngine.Color.white;
			}
		}
	}

	private string GetSkillName(SkillData itemSkillData, SkillData extensionSkillData, out bool isSkillLevelUp)
	{
		isSkillLevelUp = false;

		// A non-null result means itemSkillData is also non-null (GetSkillData returns null for a
		// null item skill), so reading its id below is safe.
		var skillData = GetSkillData(itemSkillData, extensionSkillData);
		if (skillData == null) {
			return Localization.instance.Get ("no_skill_data");
		}

		// 外す前の特技の次レベルに状態が変化するかを判定
		var levelUpSkillData = MasterDataManager.GetNextLevelSkillData(itemSkillData.id);
		// Example: item skill at Lv2 and extension skill of the same series at Lv3 gives the Lv3
		// entry, shown as the item's name and level followed by an arrow and "Lv3", coloured with
		// NGUI colour tags.
		if (levelUpSkillData != null && skillData.id == levelUpSkillData.id) {
			isSkillLevelUp = true;
			return string.Format ("[440000]{0}→[FF7700]Lv{1}", itemSkillData.skillNameWithLv, itemSkillData.level + 1);
		}
		
		return skillData.skillNameWithLv;
	}

	public void OnTapNormalSkill()
	{
		// Null guards let a tap before any setup pass null, and the internal dialog then does
		// nothing.
		SkillData gameItemSkill = (_gameItem != null) ? _gameItem.normalSkillData : null;
		SkillData extensionSkill = (_extension != null) ? _extension.normalSkillData : null;

		var skillData = GetSkillData(gameItemSkill, extensionSkill);

		if (openSkillDetailDialog != null) {
			openSkillDetailDialog (skillData);
		} else {
			OpenSkillDetailDialogInternal (skillData);
		}
	}

	public void OnTapActiveSkill()
	{
		SkillData gameItemSkill = (_gameItem != null) ? _gameItem.activeSkillData : null;
		SkillData extensionSkill = (_extension != null) ? _extension.activeSkillData : null;

		var skillData = GetSkillData(gameItemSkill, extensionSkill);

		if (openSkillDetailDialog != null) {
			openSkillDetailDialog (skillData);
		} else {
			OpenSkillDetailDialogInternal (skillData);
		}
	}

	void OpenSkillDetailDialogInternal (SkillData skillData)
	{
		if (skillData == null) {
			return;
		}

		SceneManager.Instance.AddScene<SkillDetailDialogWindow> ( sceneParam: new SkillDetailDialogWindow.Param ( 
			MyUserData.Instance.mainPlayer.fieldingPositionType,
			MyUserData.Instance.mainPlayer.GetLeagueSyncAbility(), 
			skillData.id, 
			true,
			MyUserData.Instance.mainPlayer.stamina
		));
	}

	SkillData GetSkillData(SkillData itemSkillData, SkillData extensionSkillData) 
	{
		if (itemSkillData == null) {
			return null;
		}
		if (extensionSkillData == null) {
			return itemSkillData;
		}
		// Skills of different series do not combine, so the item keeps its own skill.
		if (itemSkillData.series != extensionSkillData.series) {
			return itemSkillData;
		}

		// The item skill moves up one level only when both levels are known, the extension's level
		// is at least the item's, and the master data has a next level. For example, item Lv3 with
		// extension Lv2 stays at Lv3.
		if (itemSkillData.level != null && extensionSkillData.level != null && 
			itemSkillData.level <= extensionSkillData.level &&
			MasterDataManager.GetNextLevelSkillData(itemSkillData.id) != null) {
			return MasterDataManager.GetNextLevelSkillData(itemSkillData.id);
		}
		return itemSkillData;
	}
}
