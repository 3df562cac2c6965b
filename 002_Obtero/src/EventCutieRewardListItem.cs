/*
 * List item for a cutie reward that hides the cutie's name and greys out its icon when the cutie
 * is locked or unusable. The param adds the cutie master data and the user's unlock record to the
 * base reward param. SetUp lets the base fill the labels first, then decides the lock state from
 * those records and the tutorial phase, and rewrites the text, tap flag and message sprite.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using UnityEngine;

public class EventCutieRewardListItem : EventRewardListItem
{
	[SerializeField]
	private UISprite _noSelectMessage;

	#region ListItemParam

	public class EventCutieRewardListItemParam : EventRewardListItemParam {
		public EventCutieRewardListItemParam (EventExplanationSectionProductLargeData productData, EventProductListItem.EventProductListItemParam.ListDelegate onTapItemIcon, bool isGet, CutieData master, UserUnlockedCutieData unlockCutie) 
			: base(productData, onTapItemIcon, isGet)
		{
			this.isGet = isGet;
			this.master = master;
			this.unlockCutie = unlockCutie;
		}

		public EventCutieRewardListItemParam (EventSectionProductBase productEntityData, EventProductListItem.EventProductListItemParam.ListEntityDelegate onTapItemIconEntity, bool isGet, CutieData master, UserUnlockedCutieData unlockCutie) 
			: base(productEntityData, onTapItemIconEntity, isGet)
		{
			this.isGet = isGet;
			this.master = master;
			this.unlockCutie = unlockCutie;
		}

		public EventCutieRewardListItemParam(string title, CutieData master, UserUnlockedCutieData unlockCutie) : base(title)
		{
			this.master = master;
			this.unlockCutie = unlockCutie;
		}

		/// <summary>
		/// Must not be null: SetUp reads its name before branching, for title rows as well as
		/// product rows.
		/// </summary>
		public CutieData master;
		public UserUnlockedCutieData unlockCutie;
	}

	#endregion

	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		EventCutieRewardListItemParam param = (EventCutieRewardListItemParam)listItemParam;
		bool isUnlocked;
		bool available;
		
		// Before the Mission expansion phase is passed, only master id 201 counts as unlocked and
		// usable, and unlockCutie is ignored. Afterwards, unlocked means an unlock record exists,
		// and usable comes from its isUsable flag.
		bool isPassedTutorialPhase = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Mission);
		var originalName = param.master.name;
		if (isPassedTutorialPhase) {
			isUnlocked = param.unlockCutie != null;
			available = isUnlocked && param.unlockCutie.isUsable;
		}
		else {
			isUnlocked = param.master.id == 201;
			available = isUnlocked;
		}
		
		if( isUnlocked == false )
		{
			// 解放条件のテキスト
			if ( param.IsTitle())
			{
				// Title rows only get the name masked. The replacement works on text the base
				// SetUp has already written, which is why the base call comes first.
				titleLabel.text = titleLabel.text.Replace(originalName, "？？？");
				return;
			}
			
			nameLabel.text = nameLabel.text.Replace(originalName, "？？？");
			itemDescription.text = itemDescription.text.Replace(originalName, "？？？");

			enableTap = false;

			if (itemIcon != null) {
				itemIcon.color = new Color32(64, 64, 64, 255);
			}
			
			_noSelectMessage.gameObject.SetActive(true);
			// The message sprite is chosen by league: leagueId 3 gives list_txt_error_3, and
			// leagueId 0 falls back to list_txt_error_1.
			_noSelectMessage.spriteName = "list_txt_error_" + param.master.leagueId;
			if (param.master.leagueId == 0) {
				Debug.Log("league id == 0! cutie:" + param.master.name);
				_noSelectMessage.spriteName = "list_txt_error_1";
			}
		}
		else if( available == false ) // 入手してないよメッセージ
		{
			enableTap = false;

			if (itemIcon != null) {
				itemIcon.color = new Color32(64, 64, 64, 255);
			}

			_noSelectMessage.gameObject.SetActive(true);
			_noSelectMessage.spriteName = "list_txt_error_" + param.master.leagueId;
		}
		else
		{
			// Available rows set tap, message visibility and icon colour back explicitly rather
			// than relying on their current state.
			enableTap = true;
			_noSelectMessage.gameObject.SetActive(false);

			if (itemIcon != null) {
				itemIcon.color = new Color32(255, 255, 255, 255);
			}
		}
	}
}
