/*
 * Drives one skill slot in the skill training screen. Setup shows the player's current skill or an
 * empty slot. SetSkillBookData previews what applying a skill book would change. UpdateExp
 * animates the experience bar through any level-ups after the change. ResetUpdateContent clears
 * preview state and runs in Setup and Reflash, so each preview starts from the player's real
 * experience; SetSkillBookData calls Reflash for that reason. The preview stores the skill id the
 * slot would end with in resultSkillBookDataId, and OnClick prefers that id when it opens the
 * detail dialog.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Common;
using static Obtero.Const;
using Holoville.HOTween;

public class PlayerSkillPanel : MonoBehaviour
{
    [SerializeField]
    UISprite _indexSprite;

    [SerializeField]
    GameObject _skillEmptyRoot;

    [SerializeField]
    GameObject _skillRoot;

    [SerializeField]
    UISprite _personalityIcon;

    [SerializeField]
    ShirinkWidthLabel _skillName;

    [SerializeField]
    GameObject _skillLevelRoot;

    [SerializeField]
    NumberImage _skillLevel;

    [SerializeField]
    UISprite _skillLevelUnit;

    [SerializeField]
    UISprite _experienceBar;

    /// <summary>
    /// Bars behind the main bar whose fill shows where experience would reach after a skill book is
    /// applied; every preview reset puts them back to 0.
    /// </summary>
    [SerializeField]
    UISprite[] _experiencePreviewBars;

    [SerializeField]
    TweenColor _backgroundFlash;

    [SerializeField]
    UISprite _selectedBg;

    [SerializeField]
    UISprite _selectedLine;

    [SerializeField]
    GameObject _newIcon;

    [SerializeField]
    GameObject _nextLevelRoot;

    /// <summary>
    /// Every image in this array receives the same previewed level number.
    /// </summary>
    [SerializeField]
    NumberImage[] _nextLevel;

    [SerializeField]
    BoxCollider _boxCollider;
    public BoxCollider boxCollider { get { return _boxCollider; } }
    [SerializeField]
    Button _button;
    public Button button { get { return _button; } }

    public int index { get; private set; }
    public PlayerSkillData playerSkillData { get; private set; }
    public UserSkillBookData userSkillBookData { get; private set; }
    /// <summary>
    /// Skill id the slot would hold after the previewed book is applied; 0 means no result was
    /// chosen, and OnClick then falls back to the book's or the player's skill id.
    /// </summary>
    public int resultSkillBookDataId { get; private set; }

    /// <summary>
    /// Stores the slot position and picks its label sprite by number, e.g. index 2 selects
    /// skill_panel_label_index_2, sized to the sprite's native size.
    /// </summary>
    public void SetIndex(int index)
    {
        this.index = index;
        _indexSprite.spriteName = "skill_panel_label_index_" + index;
        _indexSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Drops any skill book preview and redraws from the stored playerSkillData, so the panel shows
    /// the current state again.
    /// </summary>
    public void Reflash()
    {
        ResetUpdateContent();

        Setup(playerSkillData);
    }

    /// <summary>
    /// With null, the default, the empty root is shown and the method returns before
    /// ResetUpdateContent, so only userSkillBookData is cleared and the rest of the panel keeps its
    /// previous values.
    /// </summary>
    public void Setup(PlayerSkillData skillData = null)
    {
        playerSkillData = skillData;
        userSkillBookData = null;

        _skillEmptyRoot.SetActive(skillData == null);
        _skillRoot.SetActive(skillData != null);

        if (skillData == null)
        {
            return;
        }

        SkillData skill = MasterDataManager.GetSkillData(skillData.skillId);
        SetSkillData(skill);

        if ((_personalityIcon != null))
        {
            // 個性
            _personalityIcon.spriteName = "personality_" + skillData.personalityId;
            _personalityIcon.MakePixelPerfect();
        }

        // 経験値
        _experienceBar.fillAmount = (float)skillData.experiencePoint / (float)skillData.maxExperiencePoint;

        ResetUpdateContent();
    }

    /// <summary>
    /// Takes the name and level from master data and hides the level image when the skill has no
    /// level. A null skill leaves the previous name and level on screen.
    /// </summary>
    void SetSkillData(SkillData skill)
    {
        if (skill != null)
        {
            _skillName.text = skill.name;
            _skillLevel.gameObject.SetActive(skill.level.HasValue);
            _skillLevel.number = skill.level.HasValue ? skill.level.Value : 0;
        }
    }

    /// <summary>
    /// Returns the panel to its non-preview look: clears the book and the result id, sets the main
    /// bar to the real experience, empties the preview bars, and hides the selection, new and
    /// next-level markers.
    /// </summary>
    void ResetUpdateContent()
    {
        userSkillBookData = null;
        resultSkillBookDataId = 0;

        if (playerSkillData != null)
        {
            _experienceBar.fillAmount = (float)playerSkillData.experiencePoint / (float)playerSkillData.maxExperiencePoint;
        }
        foreach (UISprite bar in _experiencePreviewBars)
        {
            bar.fillAmount = 0.0f;
        }

        _selectedBg.gameObject.SetActive(false);
        _selectedLine.gameObject.SetActive(false);
        _newIcon.gameObject.SetActive(false);
        _nextLevelRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs Reflash first so an earlier preview never carries into this one; a null book leaves the
    /// panel in that reset state.
    /// </summary>
    public void SetSkillBookData(UserSkillBookData skillBookData, bool isOverride = false)
    {
        Reflash();

        if (skillBookData == null)
        {
            userSkillBookData = null;
            return;
        }

        userSkillBookData = skillBookData;
        resultSkillBookDataId = 0;

        // アイテム取得のスキルデータで値を更新
        SkillData skillDataFromUserSkillBook = MasterDataManager.GetSkillData(skillBookData.master.skillId);

        // スキルによる差し替え
        if (playerSkillData == null || isOverride)
        {
            // 上書き
            resultSkillBookDataId = (skillDataFromUserSkillBook != null) ? skillDataFromUserSkillBook.id : 0;

            // Replace path, taken for an empty slot or when isOverride is set. The result id
            // becomes the book's skill id, or 0 if master data has none. The panel shows the
            // book's skill, marks it selected and new, fixes the background color instead of
            // flashing, and zeroes every experience bar.
            _skillEmptyRoot.SetActive(skillBookData == null);
            _skillRoot.SetActive(skillBookData != null);

            SetSkillData(skillDataFromUserSkillBook);

            if (_personalityIcon != null)
            {

                _personalityIcon.spriteName = "personality_" + skillBookData.personalityId;
                _personalityIcon.MakePixelPerfect();
            }

            _selectedBg.gameObject.SetActive(true);
            SetBackgroundFlash(false);
            _selectedLine.gameObject.SetActive(true);
            _newIcon.gameObject.SetActive(true);

            // 経験値リセット
            _experienceBar.fillAmount = 0.0f;
            foreach (UISprite bar in _experiencePreviewBars)
            {
                bar.fillAmount = 0.0f;
            }
        }
        // 育成
        else
        {
            // デフォルトは、元のレベル
            resultSkillBookDataId = playerSkillData.skillId;

            // 元のスキルデータ
            SkillData beforeSkillData = MasterDataManager.GetSkillData(playerSkillData.skillId);

            // Growth path: the result defaults to the player's current skill id. A level preview
            // is drawn only when both the book's skill and the current skill have a level.
            if (skillDataFromUserSkillBook.level.HasValue && beforeSkillData.level.HasValue)
            {
                // 次レベルのデータ
                SkillData nextLevelData = MasterDataManager.GetNextLevelSkillData(beforeSkillData.id);
                // The current skill has no next level in master data, so no level-up is previewed
                // and the preview bars keep the 0 set by Reflash.
                if (nextLevelData == null)
                {
                    _nextLevelRoot.gameObject.SetActive(false);
                }
                else if (skillDataFromUserSkillBook.level.Value > beforeSkillData.level.Value)
                {
                    // The book carries a higher level than the current skill, so the result jumps
                    // to the book's skill. The preview bars fill and the label shows the book's
                    // level, e.g. current level 2 with a level 4 book shows 4.
                    resultSkillBookDataId = skillDataFromUserSkillBook.id;
                    foreach (UISprite bar in _experiencePreviewBars)
                    {
                        bar.fillAmount = 1.0f;
                    }
                    _nextLevelRoot.gameObject.SetActive(true);
                    foreach (NumberImage lv in _nextLevel)
                    {
                        lv.number = skillDataFromUserSkillBook.level.Value;
                    }
                }
                else
                {
                    // Otherwise the book only adds experience. Reaching the maximum makes the next
                    // level the result, e.g. 80 + 50 against a max of 120 shows current level + 1.
                    // Experience beyond one level is not previewed.
                    if (playerSkillData.experiencePoint + userSkillBookData.master.experiencePoint >= playerSkillData.maxExperiencePoint)
                    {
                        resultSkillBookDataId = nextLevelData.id;
                        foreach (UISprite bar in _experiencePreviewBars)
                        {
                            bar.fillAmount = 1.0f;
                        }
                        _nextLevelRoot.gameObject.SetActive(true);
                        foreach (NumberImage lv in _nextLevel)
                        {
                            lv.number = beforeSkillData.level.Value + 1;
                        }
                    }
                    else
                    {
                        _nextLevelRoot.gameObject.SetActive(false);
                        // Below the maximum, the preview bars show the combined fraction, e.g. 80
                        // + 20 of 120 gives about 0.83.
                        float fillAmount = (float)(playerSkillData.experiencePoint + userSkillBookData.master.experiencePoint) / (float)playerSkillData.maxExperiencePoint;
                        foreach (UISprite bar in _experiencePreviewBars)
                        {
                            bar.fillAmount = fillAmount;
                        }
                    }
                }
            }
            else
            {
                _nextLevelRoot.gameObject.SetActive(false);
                foreach (UISprite bar in _experiencePreviewBars)
                {
                    bar.fillAmount = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Returns the started Coroutine so a caller can yield on it until the bar and any level-up
    /// effects finish.
    /// </summary>
    public Coroutine UpdateExp(UserSkillBookData skillBookData, PlayerSkillData nextLevelSkill)
    {
        return StartCoroutine(CoUpdateExp(skillBookData, nextLevelSkill));
    }

    /// <summary>
    /// Looks up the skill before the change (playerSkillData) and after it (nextLevelSkill) in
    /// master data. Nothing animates if either has no level or if the level went down. The whole
    /// animation takes one second.
    /// </summary>
    IEnumerator CoUpdateExp(UserSkillBookData skillBookData, PlayerSkillData nextLevelSkill)
    {
        float time = 0.0f;
        float duration = 1.0f;
        SkillData before = MasterDataManager.GetSkillData(playerSkillData.skillId);
        SkillData after = MasterDataManager.GetSkillData(nextLevelSkill.skillId);

        if (!before.level.HasValue || !after.level.HasValue)
        {
            yield break;
        }

        // The second is split into one segment per gained level plus one for the final fill, e.g.
        // level 3 to 5 gives 1/3 s per segment.
        if (before.level.Value < after.level.Value)
        {
            float fillAmount = 0.0f;
            if (playerSkillData.maxExperiencePoint > 0)
            {
                fillAmount = (float)playerSkillData.experiencePoint / (float)playerSkillData.maxExperiencePoint;
            }
            _experienceBar.fillAmount = fillAmount;
            float startFill = _experienceBar.fillAmount;

            float durationPerLevel = duration / (float)(after.level.Value - before.level.Value + 1);

            // Each gained level fills the bar to full and then plays CoLevelUp. Only the first
            // level starts from the current experience; later ones start from empty because
            // startFill is set to 0.
            for (int levelNum = before.level.Value; levelNum < after.level.Value; levelNum++)
            {
                // 1レベルでの上昇
                time = 0.0f;
                while (time < durationPerLevel)
                {
                    // Time advances by the fixed timestep on each frame, not the real frame delta,
                    // so the pace follows frame count. Clamping makes the last frame land exactly
                    // on the segment's end.
                    time += Time.fixedDeltaTime;
                    if (time > durationPerLevel)
                    {
                        time = durationPerLevel;
                    }

                    float exp = (1.0f - startFill) * time / durationPerLevel;
                    _experienceBar.fillAmount = exp + startFill;

                    yield return 0;
                }

                startFill = 0.0f;
                yield return StartCoroutine(CoLevelUp(levelNum + 1));
            }

            // The final segment fills from empty to the new skill's own ratio, e.g. 60 of 200 ends
            // at 0.3.
            time = 0.0f;
            while (time < durationPerLevel)
            {
                time += Time.fixedDeltaTime;
                if (time > durationPerLevel)
                {
                    time = durationPerLevel;
                }

                if (playerSkillData != null)
                {
                    float exp = nextLevelSkill.experiencePoint * time / durationPerLevel;
                    _experienceBar.fillAmount = exp / nextLevelSkill.maxExperiencePoint;
                }

                yield return 0;
            }
        }
        // 内容を合成する
        else if (before.level.Value == after.level.Value)
        {
            // Same level: the book's experience is added gradually over the full second, e.g. 40 +
            // 30 of 100 moves the bar from 0.4 to 0.7.
            time = 0.0f;
            while (time < duration)
            {
                time += Time.fixedDeltaTime;
                if (time > duration)
                {
                    time = duration;
                }

                if (playerSkillData != null)
                {
                    float add = skillBookData.master.experiencePoint * time / duration;

                    float experiencePoint = playerSkillData.experiencePoint + add;
                    _experienceBar.fillAmount = experiencePoint / playerSkillData.maxExperiencePoint;
                }

                yield return 0;
            }
        }
    }

    /// <summary>
    /// Shows the new level in green. Over 0.2 s the panel grows to 1.1 times its scale and the
    /// level label to 1.5, then both shrink back over another 0.2 s. Each step waits for both
    /// tweens to complete.
    /// </summary>
    IEnumerator CoLevelUp(int afterLevel)
    {
        _experienceBar.fillAmount = 0.0f;
        _skillLevel.color = _skillLevelUnit.color = Color.green;
        _skillLevel.number = afterLevel;

        Vector3 originScale = transform.localScale;
        Tweener scaleTweener = HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", originScale * 1.1f).Ease(EaseType.EaseOutBack));
        Tweener tweener = HOTween.To(_skillLevelRoot.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.0f)).Ease(EaseType.EaseOutBack));
        while (!tweener.isComplete || !scaleTweener.isComplete)
        {
            yield return 0;
        }

        scaleTweener = HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", originScale).Ease(EaseType.EaseOutBack));
        tweener = HOTween.To(_skillLevelRoot.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        while (!tweener.isComplete || !scaleTweener.isComplete)
        {
            yield return 0;
        }
    }

    /// <summary>
    /// Turning the flash off stops the color tween and sets the selected background to a named
    /// color, so it is not left at a midway tween color.
    /// </summary>
    public void SetBackgroundFlash(bool isFlash)
    {
        if (isFlash)
        {
            _backgroundFlash.enabled = true;
        }
        else
        {
            _backgroundFlash.enabled = false;
            _selectedBg.color = ColorSelector.GetColorByName("bg_training_skill_selected_color");
        }
    }

    /// <summary>
    /// Opens the skill detail dialog for the player selected in the shared PlayerSkillState and
    /// does nothing without one. The skill shown is the previewed result id first, then the book's
    /// skill, then the current skill; if none yields a positive id, no dialog opens.
    /// </summary>
    void OnClick()
    {
        PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();

        PlayerLargeData targetPlayer = state.selectedPlayer;
        if (targetPlayer == null)
        {
            return;
        }

        int skillId = 0;
        if (resultSkillBookDataId != 0)
        {
            skillId = resultSkillBookDataId;
        }
        else if (userSkillBookData != null && userSkillBookData.master != null)
        {
            skillId = userSkillBookData.master.skillId;
        }
        else if (playerSkillData != null)
        {
            skillId = playerSkillData.skillId;
        }

        if (0 < skillId)
        {
            Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(
                null,
                new SkillDetailDialogWindow.Param(
                targetPlayer.fieldingPositionType,
                targetPlayer.GetLeagueSyncAbility(),
                skillId,
                false,
                targetPlayer.stamina, () =>
                {
                }
            ), false);
        }
    }
}
