/*
 * Puts ability numbers and an ability label sprite onto NGUI widgets. Each public method updates
 * one widget on its own, and they need no set call order. The three SetUp methods do nothing when
 * their widget is not assigned in the inspector.
 */
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Util;
using UnityEngine;

public class ExtensionAbilityContents : Beltelio.Scene.BaseScript
{
    /// <summary> アイテム/能力値</summary>
    [SerializeField] private NumberImage _itemAbility;
    /// <summary> 拡張選手能力値</summary>
    [SerializeField] private NumberImage _extensionAbility;
    /// <summary> アイコン </summary>
    [SerializeField] private UISprite _abilityIcon;

    /// <summary>
    /// These are local positions for the item value. The submit position sits 11 units higher (y
    /// -21 against -32), with the same x.
    /// </summary>
    private Vector3 _gameItemAbilityDefaultPosition = new Vector3(10f, -32f, 0f);
    private Vector3 _gameItemAbilitySubmitPosition = new Vector3(10f, -21f, 0f);

    /// <summary>
    /// アイテム能力値のセットアップ
    /// </summary>
    /// <param name="itemAbilityValue"></param>
    /// <param name="isDefaultPosition"></param>
    public void SetUpGameItemAbility(int itemAbilityValue, bool isDefaultPosition = true)
    {
        if (_itemAbility != null)
        {
            _itemAbility.SetNumber(itemAbilityValue);
            // With the default argument true the number goes to y -32. Passing false moves it to y
            // -21.
            _itemAbility.transform.localPosition = isDefaultPosition ? this._gameItemAbilityDefaultPosition : _gameItemAbilitySubmitPosition;
        }
    }

    /// <summary>
    /// 拡張能力値のセットアップ
    /// </summary>
    /// <param name="extensionAbilityValue"></param>
    public void SetUpExtensionAbility(int extensionAbilityValue)
    {
        if (_extensionAbility != null)
        {
            // Only positive values get an explicit plus sign. For example 5 becomes "+5" and 0
            // stays "0". With -3, the minus comes from the number itself, giving "-3".
            _extensionAbility.SetNumberFormat(string.Format(extensionAbilityValue > 0 ? "+{0}" : "{0}", extensionAbilityValue));
        }
    }

    /// <summary>
    /// 拡張能力値の表示非表示切り替え
    /// </summary>
    /// <param name="active"></param>
    public void ExtensionAbilityActiveChange(bool active)
    {
        _extensionAbility.gameObject.SetActive(active);
    }

    /// <summary>
    /// 能力値のアイコン表示切り替え
    /// </summary>
    /// <param name="abilityType"></param>
    public void SetUpAbilityIcon(AbilityType abilityType)
    {
        if (_abilityIcon != null)
        {
            // The sprite name is built from the ability type's snake-case form. MakePixelPerfect
            // then resizes the widget to that sprite's native size.
            _abilityIcon.spriteName = string.Format("ability_txt_{0}", abilityType.ToSnakeString());
            _abilityIcon.MakePixelPerfect();
        }
    }
}
