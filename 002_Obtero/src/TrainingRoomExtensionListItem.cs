/*
 * One row of the extension list: icon, attribute name, ability table, skill names and a selection
 * effect. Its Param holds the extension, which is also passed to the base parameter as its value
 * and callback target, together with the selection flag and the selected game item. SetUp redraws
 * the row from the parameter. StartSelect and StopSelect update the effect, the local flag and the
 * parameter, so a row set up again from the same parameter keeps its selection.
 */
using UnityEngine;
using Obtero;
using Obtero.Models.Data;

[RequireComponent (typeof(BoxCollider), typeof(UIDragScrollView))]
public class TrainingRoomExtensionListItem : ListItemBase {

	public class Param : ListItemParam
	{
		public UserExtensionLargeData userExtension;
		public bool isSelected;
		public UserGameItemLargeData selectedGameItem;

		/// <summary>
		/// The third base argument is null; the extension itself is the value that EqualData and
		/// the list's StopSelect read back.
		/// </summary>
		public Param(UserExtensionLargeData userExtension, bool isSelected, System.Action<System.Object> callback, UserGameItemLargeData selectedGameItem)
			: base(userExtension, callback, null)
		{
			this.userExtension = userExtension;
			this.isSelected = isSelected;
			this.selectedGameItem = selectedGameItem;
		}
	}

	[SerializeField]
	UILabel _extensionName;
	[SerializeField]
	ItemIcon _extensionIcon;
	[SerializeField]
	OtherItemAbilityTable _abilityTable;
	[SerializeField]
	ShirinkWidthLabel _normalSkillName;
	[SerializeField]
	ShirinkWidthLabel _activeSkillName;
	[SerializeField]
	SelectEffect _selectEffect;

	/// <summary>
	/// Copy of the selection state that Init uses to turn the effect on again after a
	/// reinitialisation.
	/// </summary>
	bool _isSelected;

	public override void Init ()
	{
		base.Init ();

		if (_isSelected)
			StartSelect ();
	}

	/// <summary>
	/// 指定したエクステンションと一致しているかを判定する
	/// </summary>
	/// <returns><c>true</c>, if extension data was equaled, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool EqualData(UserExtensionLargeData data)
	{
		// With a null argument, or a row that has no parameter or value yet, the result is false.
		if (data != null &&
		    listItemParam != null && listItemParam.val != null) {

			// リストの要素のバリューを適切な型にキャストする
			UserExtensionLargeData ext = listItemParam.val as UserExtensionLargeData;

			return ext.id == data.id;
		}
		return false;
	}

	public void SetUp (UserExtensionLargeData extension, bool enabled, System.Action<System.Object> callback, UserGameItemLargeData selectedGameItem)
	{
		SetUp (new Param (extension, enabled, callback, selectedGameItem));
	}
	
	public override void SetUp(ListItemParam listItemParam){
		
		// paramをセットアップ
		base.SetUp (listItemParam);
		
		UpDateListItem ();
	}

	void UpDateListItem ()
	{
		// The cast assumes the row was set up with a TrainingRoomExtensionListItem.Param, as the
		// list and the SetUp overload do.
		var extensionParam = (Param)listItemParam;
		if (extensionParam.isSelected)
			StartSelect ();
		else
			StopSelect ();

		UserExtensionLargeData userExtension = extensionParam.userExtension;
		
		// リストに設定
		_extensionIcon.isDisplayLockIcon = true;
		_extensionIcon.SetExtensionData (userExtension);
		_extensionName.text = userExtension.elementalAttribute.ExtensionName ();
		_abilityTable.Setup (userExtension);

		// A missing skill shows the localized no-skill text.
		_normalSkillName.text = userExtension.normalSkillData != null ? userExtension.normalSkillData.skillNameWithLv : Localization.instance.Get ("no_skill_data");
		_activeSkillName.text = userExtension.activeSkillData != null ? userExtension.activeSkillData.skillNameWithLv : Localization.instance.Get ("no_skill_data");
	}

	public void StartSelect ()
	{
		_selectEffect.gameObject.SetActive (true);
		_selectEffect.Select (true);
		_isSelected = true;

		var extensionParam = (Param)listItemParam;
		// The flag is written back to the parameter so the selection persists when this row is
		// redrawn from it.
		extensionParam.isSelected = true;
	}

	public void StopSelect ()
	{
		_selectEffect.gameObject.SetActive (false);
		_selectEffect.Select (false);
		_isSelected = false;
		
		var extensionParam = (Param)listItemParam;
		extensionParam.isSelected = false;
	}
}
