/*
 * Shows three ability icons, four ability values and two skill names for either an extension or a
 * game item. Which abilities appear depends on the main player's fielding position. A fielder gets
 * power, meet and run, and anyone else gets velocity, control and breaking ball. The fourth value
 * is always fielding. Extension values are shown as signed changes, and game item values as plain
 * numbers. Awake fills empty widget arrays with generated children so the fixed indexes used later
 * exist.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Util;
using UnityEngine;

public class TrainingRoomAbility : Beltelio.Scene.BaseScript
{
    [SerializeField] private UISprite[] _icons;
    [SerializeField] private NumberImage[] _values;
    [SerializeField] private UILabel _normalSkillName;
    [SerializeField] private UILabel _activeSkillName;

    public override void Awake()
    {
        base.Awake();
        // The prefab file held three ability icons and four values (the last for fielding).
        if (_icons.Length == 0) { _icons = new UISprite[3]; for (int i = 0; i < _icons.Length; i++) _icons[i] = NGUITools.AddChild<UISprite>(gameObject); }
        // Each value widget is instantiated from the "NumberImage" prefab loaded from Resources.
        if (_values.Length == 0) { _values = new NumberImage[4]; for (int i = 0; i < _values.Length; i++) _values[i] = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("NumberImage")).GetComponent<NumberImage>(); }
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="extension"></param>
    public void Setup(UserExtensionLargeData extension)
    {
        // The position comes from the global user data, not from the argument.
        var positionType = Obtero.Models.Data.MyUserData.Instance.mainPlayer.fieldingPositionType;
        var isFielder = positionType == FieldingPositionType.Fielder;

        AbilityIconSet(isFielder);
        SkillNamesSet(extension.normalSkillData, extension.activeSkillData);
        ExtensionAbilityValueSet(isFielder, extension);
    }

    public void Setup(UserGameItemLargeData submitedGameItem)
    {
        var positionType = Obtero.Models.Data.MyUserData.Instance.mainPlayer.fieldingPositionType;
        var isFielder = positionType == FieldingPositionType.Fielder;

        AbilityIconSet(isFielder);
        SkillNamesSet(submitedGameItem.normalSkillData, submitedGameItem.activeSkillData);
        GameItemAbilityValueSet(isFielder, submitedGameItem);
    }

    /// <summary>能力アイコンセット</summary>
    private void AbilityIconSet(bool isFielder)
    {
        // The three slots map to power or velocity, meet or control, and run or breaking ball. The
        // second option in each pair applies when the player is not a fielder.
        _icons[0].spriteName = isFielder ? "ability_txt_power" : "ability_txt_velocity";
        _icons[0].MakePixelPerfect();

        _icons[1].spriteName = isFielder ? "ability_txt_meet" : "ability_txt_control";
        _icons[1].MakePixelPerfect();

        _icons[2].spriteName = isFielder ? "ability_txt_run" : "ability_txt_breaking_ball";
        _icons[2].MakePixelPerfect();
    }

    /// <summary>スキル名セット</summary>
    private void SkillNamesSet(SkillData normalSkill, SkillData activeSkill)
    {
        // A missing skill shows the localized text for the "no_skill_data" key.
        _normalSkillName.text = normalSkill != null ? normalSkill.skillNameWithLv : Localization.instance.Get("no_skill_data");
        _activeSkillName.text = activeSkill != null ? activeSkill.skillNameWithLv : Localization.instance.Get("no_skill_data");
    }

    /// <summary>拡張能力値セット</summary>
    private void ExtensionAbilityValueSet(bool isFielder, UserExtensionLargeData extension)
    {
        {
            // Positive values get a plus sign. For example, power 12 shows "+12", while 0 and -4
            // show "0" and "-4".
            var value = isFielder ? extension.power : extension.velocity;
            _values[0].SetNumberFormat(string.Format(value > 0 ? "+{0}" : "{0}", value));
        }

        {
            var value = isFielder ? extension.meet : extension.control;
            _values[1].SetNumberFormat(string.Format(value > 0 ? "+{0}" : "{0}", value));
        }

        {
            var value = isFielder ? extension.run : extension.breakingBall;
            _values[2].SetNumberFormat(string.Format(value > 0 ? "+{0}" : "{0}", value));
        }

        {
            // Fielding fills the fourth slot whatever the player's position.
            _values[3].SetNumberFormat(string.Format(extension.fielding > 0 ? "+{0}" : "{0}", extension.fielding));
        }
    }

    private void GameItemAbilityValueSet(bool isFielder, UserGameItemLargeData gameItem)
    {
        // Game item values use plain ToString with no plus sign, so 12 shows "12".
        _values[0].SetNumberFormat(isFielder ? gameItem.power.ToString() : gameItem.velocity.ToString());
        _values[1].SetNumberFormat(isFielder ? gameItem.meet.ToString() : gameItem.control.ToString());
        _values[2].SetNumberFormat(isFielder ? gameItem.run.ToString() : gameItem.breakingBall.ToString());
        _values[3].SetNumberFormat(gameItem.fielding.ToString());
    }
}
