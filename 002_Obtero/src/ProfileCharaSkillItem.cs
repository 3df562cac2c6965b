/*
 * Shows one skill slot on a player profile: an empty state when there is no skill, otherwise a
 * skill icon that opens the skill detail dialog for that player when clicked. The icon is cloned
 * from the prefab under _skillIconRoot on first use and reused afterwards, with its data and click
 * handler replaced on each Setup.
 */
using UnityEngine;
using Obtero.Models.Data;

public class ProfileCharaSkillItem : Beltelio.Scene.BaseScript
{
    [SerializeField]
    GameObject _skillEmptyRoot;

    [SerializeField]
    GameObject _skillRoot;

    [SerializeField]
    Transform _skillIconRoot;
    [SerializeField]
    SkillIcon _skillIconSPrefab;

    SkillIcon _skillIcon = null;

    public void Setup(ProfilePlayerDetailPlayerData playerData, PlayerSkillData skillData = null)
    {
        _skillEmptyRoot.SetActive(skillData == null);
        _skillRoot.SetActive(skillData != null);

        if (skillData == null)
        {
            return;
        }

        if (_skillIcon == null)
        {
            _skillIcon = Beltelio.Util.ObjectUtil.CloneGameObject<SkillIcon>(_skillIconSPrefab, _skillIconRoot);
        }
        _skillIcon.SetData(skillData.skillId, true);
        // The handler ignores the id it receives and shows the captured skillData's skill.
        _skillIcon.OnClickIcon = (skillId) =>
        {
            Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(
                null,
                new SkillDetailDialogWindow.Param(
                    playerData.fieldingPositionType,
                    playerData.GetLeagueSyncAbility(),
                    skillData.skillId,
                    false,
                    playerData.stamina, () =>
                    {
                    }
            ), false);
        };
    }
}
