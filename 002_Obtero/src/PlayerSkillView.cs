/*
 * Shows a player's skill icons in two rows. The equipment row has three slots fed from the bat,
 * glove and spike items' normal skills. The player row fills its slots in list order and shows the
 * remaining slots as empty. Each slot is a SkillIconPair that switches between an icon and an
 * empty placeholder. Tapping an icon opens a skill detail dialog built from the position type,
 * ability data and stamina passed to SetUp.
 */
#region

using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

#endregion

public class PlayerSkillView : MonoBehaviour
{
    /// <summary>
    /// Slot order is fixed: index 0 is bat, 1 is glove and 2 is spike, so at least three slots are
    /// required.
    /// </summary>
    [SerializeField] private SkillIconPair[] _equippedSkillIcons = default(SkillIconPair[]);
    [SerializeField] private SkillIconPair[] _playerSkillIcons = default(SkillIconPair[]);

    public void SetUp(UserEquippedItemsData equip, List<PlayerSkillData> playerSkills
                      , Obtero.Const.FieldingPositionType positionType, int stamina
                      , AbilityEntity abilityData = null, bool isColorGrayout = false)
    {
        // With no equipment, or fewer than three slots configured, the equipment row is not
        // touched and keeps its previous state.
        if (equip != null && _equippedSkillIcons != null && _equippedSkillIcons.Length >= 3)
        {
            SetEquipSkillData(_equippedSkillIcons[0], equip.bat, positionType, stamina, abilityData);
            SetEquipSkillData(_equippedSkillIcons[1], equip.glove, positionType, stamina, abilityData);
            SetEquipSkillData(_equippedSkillIcons[2], equip.spike, positionType, stamina, abilityData);
        }

        // A null skill list leaves the player row as it was.
        if (playerSkills != null && _playerSkillIcons != null)
        {
            for (int i = 0; i < _playerSkillIcons.Length; i++)
            {
                // Skills beyond the number of slots are not shown. For example, 2 skills in 4
                // slots fill slots 0 and 1, and slots 2 and 3 show as empty.
                if (i < playerSkills.Count)
                    _playerSkillIcons[i].SetSkillId(playerSkills[i].skillId, positionType, stamina, abilityData
                                                    , isColorGrayout);
                else _playerSkillIcons[i].SetSkillId(0, positionType, stamina, abilityData, isColorGrayout);
            }
        }
    }

    /// <summary>
    /// Equipment slots never receive isColorGrayout, so SetSkillId's default of false keeps them in
    /// colour.
    /// </summary>
    private void SetEquipSkillData(SkillIconPair icon, UserGameItemLargeData data
                                   , Obtero.Const.FieldingPositionType positionType, int stamina
                                   , AbilityEntity abilityData = null)
    {
        // A missing item, or one without a normal skill, becomes id 0 and shows the empty
        // placeholder.
        if (data != null && data.normalSkillId.HasValue)
            icon.SetSkillId(data.normalSkillId.Value, positionType, stamina, abilityData);
        else
            icon.SetSkillId(0, positionType, stamina, abilityData);
    }

    [System.Serializable]
    private class SkillIconPair
    {
        [SerializeField] private SkillIcon _skillIcon;
        [SerializeField] private SkillEmpty _skillEmpty;

        public void SetSkillId(int skillId
                               , Obtero.Const.FieldingPositionType positionType, int stamina
                               , AbilityEntity abilityData = null, bool isColorGrayout = false)
        {
            // Only positive ids show the icon; 0 or a negative id shows the placeholder instead.
            if (skillId > 0)
            {
                _skillIcon.gameObject.SetActive(true);
                _skillEmpty.gameObject.SetActive(false);

                _skillIcon.SetData(skillId);
                _skillIcon.IsEnabled = _skillIcon.IsEnabled;
                // Grey-out is the inverse of IsColorEnable.
                _skillIcon.IsColorEnable = !isColorGrayout;
                // The handler captures the values from this call and uses the captured skillId,
                // not its id argument. Each SetSkillId replaces the handler, so the dialog always
                // reflects the latest setup.
                _skillIcon.OnClickIcon = (id => Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null,
                                                                                                                         new SkillDetailDialogWindow.Param
                                                                                                                         (
                                                                                                                         positionType
                                                                                                                         , abilityData
                                                                                                                         , skillId
                                                                                                                         , false
                                                                                                                         , stamina
                                                                                                                         ,
                                                                                                                         () =>
                                                                                                                         {}
                                                                                                                         ,
                                                                                                                         false)));
            }
            else
            {
                _skillIcon.gameObject.SetActive(false);
                _skillEmpty.gameObject.SetActive(true);
            }
        }
    }
}
