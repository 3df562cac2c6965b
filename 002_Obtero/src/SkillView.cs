/*
 * Shows equipped skills as a row of slots, each pairing a SkillIcon with a SkillEmpty placeholder.
 * The ShowSkill overloads store the user, position, ability and stamina that the detail dialog
 * uses. The list overload then empties every slot and walks the local user's equipped skill ids in
 * order. For each slot it turns on either the icon or the placeholder, depending on whether that
 * id is in enabledSkill.
 */
using UnityEngine;
using System.Collections.Generic;

using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Util;
using Obtero.Service;

//
// 選手情報に使うスキルViewスクリプト
//
public class SkillView : MonoBehaviour {

	[SerializeField]
	private SkillIcon[] _charaIcons;
	[SerializeField]
	private SkillEmpty[] _charaEmpty;

	private long _userId;
	private FieldingPositionType _positionType;
	private AbilityEntity _abilityEntity;
	private int _stamina;

	private void ShowSKillDetail( int id )
	{
		// The dialog is told whether the shown user is the local user; its closing callback does
		// nothing.
		var param = new SkillDetailDialogWindow.Param(_positionType, _abilityEntity, id, _userId == MyUserData.Instance.id, _stamina, () => { });
		Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null, param, false);
	}
	
	private void InitIcons()
	{
		foreach ( var chara in _charaIcons ) {
			chara.gameObject.SetActive(false);
		}
		
		foreach ( var chara in _charaEmpty ) {
			chara.gameObject.SetActive(true);
		}
	}

	public void ShowSkill( GamePlayerData player, List<int> enabledSkill ) {
		_userId = player.user.id;
		_positionType = player.positionType;
		_stamina = player.stamina;
		// This overload clears any earlier ability, so the dialog gets none.
		_abilityEntity = null;
		ShowSkill( enabledSkill );
	}
	public void ShowSkill( long userId, FieldingPositionType positionType, AbilityEntity ability, int stamina, List<int> enabledSkill ) {
		_userId = userId;
		_positionType = positionType;
		_abilityEntity = ability;
		_stamina = stamina;
		ShowSkill( enabledSkill );
	}
	public void ShowSkill( List<int> enabledSkill )
	{
		InitIcons();
		
		int i=0;
		// ソートして装備順に
		List<UserGameItemLargeData> equipDataList = MyUserData.Instance.GetMyAllEquippedItemsDataList(false);
		List<int> equippedSkills = SkillIcon.GetEquippedSkills( equipDataList );

		for( var eid=0; eid<equippedSkills.Count; eid++ ) {
			var skillIcon = (SkillIcon)null;
			var skillEmpty = (SkillEmpty)null;
			// Slots are used in order. Once either array runs out, the remaining skills get no
			// slot.
			if (i < _charaIcons.Length && i < _charaEmpty.Length) {
				skillIcon = _charaIcons[i];
				skillEmpty = _charaEmpty[i];
				i++;
			}
			if( skillIcon != null && skillEmpty != null ) {
				// isWorking is true when the equipped skill is enabled; then the slot shows its icon
				// instead of its placeholder.
				bool isWorking = enabledSkill.Contains( equippedSkills[eid] );
				skillIcon.gameObject.SetActive( isWorking );
				skillEmpty.gameObject.SetActive( !isWorking );
			}
		}
	}
}
