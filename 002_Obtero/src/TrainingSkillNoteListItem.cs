/*
 * A list row showing one skill book: its name, icon, owned amount and explanation, plus a disabled
 * overlay and a selection effect. A Param carries the book, the reason it can't be used and
 * whether it is selected. SetUp stores the Param and redraws the row from it. StartSelect and
 * StopSelect keep the row's own flag and the Param's flag equal, so the selection survives a later
 * SetUp or Init.
 */
using System;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof (BoxCollider), typeof (UIDragScrollView))]
public class TrainingSkillNoteListItem : ListItemBase
{
	/// <summary>
	/// Row data. Its val is the skill book, so EqualData can compare by id.
	/// </summary>
	public class Param : ListItemParam
	{
		public bool isEnableContent;

		public UserSkillBookData userSkillBookData;

		public UserSkillBookData.DisableReason disableReason;

		public bool isSelected;

		/// <summary>
		/// An empty placeholder: isEnableContent stays false, so UpDateListItem hides the whole
		/// row.
		/// </summary>
		public Param()
		: base(null, null, null)
		{
			isEnableContent = false;
		}

		/// <summary>
		/// A disabled book (any reason other than None) is passed to the base with a null callback,
		/// so its row gets no callback; enabled books keep the caller's callback.
		/// </summary>
		public Param(UserSkillBookData userSkillBookData, UserSkillBookData.DisableReason disableReason, bool isSelected, Action<object> callback)
		: base(userSkillBookData, (disableReason != UserSkillBookData.DisableReason.None) ? null : callback, null)
		{
			isEnableContent = true;
			this.userSkillBookData = userSkillBookData;
			this.disableReason = disableReason;
			this.isSelected = isSelected;
		}
	}

	[SerializeField]
	private GameObject _root;

	[SerializeField]
	private ShirinkWidthLabel _noteName;

	[SerializeField]
	private ItemIcon _noteIcon;

	[SerializeField]
	private NumberImage _amountNumber;

	[SerializeField]
	private UILabel _explanationLabel;

	[SerializeField]
	private GameObject _disabledRoot;

	[SerializeField]
	private UISprite _disabledReason;

	[SerializeField]
	private SelectEffect _selectEffect;

	/// <summary>
	/// Mirrors param.isSelected so Init can restore the effect without reading the Param.
	/// </summary>
	private bool _isSelected;

	public override void Init()
	{
		base.Init();
		// Init may run after SetUp; without this the select effect set there would not show.
		if (_isSelected)
		{
			StartSelect();
		}
	}

	public bool EqualData(UserSkillBookData data)
	{
		if (data != null && listItemParam != null && listItemParam.val != null)
		{
            UserSkillBookData a = listItemParam.val as UserSkillBookData;

            // Rows match by book id, not by reference, so a freshly loaded copy of the same book
            // still finds its row.
            return a.id == data.id;
		}
		return false;
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		UpDateListItem();
	}

	private void UpDateListItem()
	{
		Param param = (Param)listItemParam;
		// A null or placeholder Param hides the row and skips all other drawing.
		if (param == null || !param.isEnableContent)
		{
			_root.SetActive(false);
			return;
		}
		_root.SetActive(true);
		if (param.isSelected)
		{
			StartSelect();
		}
		else
		{
			StopSelect();
		}
		if (param.userSkillBookData != null)
		{
			_noteName.text = param.userSkillBookData.master.name;
			_noteIcon.SetSkillBookData(param.userSkillBookData, 1);
			_explanationLabel.text = param.userSkillBookData.master.explanation;
			_amountNumber.number = param.userSkillBookData.havingAmount;
		}
		else
		{
			_noteName.text = string.Empty;
			_noteIcon.gameObject.SetActive(false);
			_explanationLabel.text = string.Empty;
			_amountNumber.gameObject.SetActive(false);
		}
		// The overlay shows for every reason except None. A reason with no case below keeps the
		// sprite from the previous setup.
		_disabledRoot.gameObject.SetActive(param.disableReason != UserSkillBookData.DisableReason.None);
		switch (param.disableReason)
		{
		case UserSkillBookData.DisableReason.Personality:
			_disabledReason.spriteName = "training_skill_note_list_item_not_match";
			break;
		case UserSkillBookData.DisableReason.Position:
			_disabledReason.spriteName = "training_skill_note_list_item_position_incongruous";
			break;
		case UserSkillBookData.DisableReason.LevelLimit:
			_disabledReason.spriteName = "training_skill_note_list_item_level_limit";
			break;
		case UserSkillBookData.DisableReason.InvalidLeague:
			_disabledReason.spriteName = "training_skill_note_list_item_invalid_league";
			break;
		}
		if (param.disableReason != UserSkillBookData.DisableReason.None)
		{
			// Resizes the sprite to the image just assigned, since each reason's image can differ
			// in size.
			_disabledReason.MakePixelPerfect();
		}
	}

	public void StartSelect()
	{
		Param param = (Param)listItemParam;
		if (param != null)
		{
			_selectEffect.gameObject.SetActive(true);
			_selectEffect.Select(true);
			_isSelected = true;
			// Also written to the Param so a later SetUp keeps the row selected.
			param.isSelected = true;
		}
	}

	public void StopSelect()
	{
		Param param = (Param)listItemParam;
		if (param != null)
		{
			_selectEffect.gameObject.SetActive(false);
			_selectEffect.Select(false);
			_isSelected = false;
			// Cleared in the Param too, so a later SetUp does not select the row again.
			param.isSelected = false;
		}
	}
}
