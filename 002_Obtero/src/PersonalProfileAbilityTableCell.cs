/*
 * Extends AbilityTableCell with background copies of the base and equipped values, an optional
 * bonus number and an alert icon. SetUp stores the ability type, which an alert tap passes back
 * through onTapAlertIcon to the subscriber, as PersonalProfileAbilityInfo does in Init.
 */
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// 能力パラメーター表示セル
/// </summary>
public class PersonalProfileAbilityTableCell : AbilityTableCell
{
	public delegate void OnTapAlertIconDelegate(AbilityType abilityType);

	#region Serialized Fields

	[SerializeField] private NumberImage _abilityValueBg;

	[SerializeField] private NumberImage _equipedAbilityValue;

	[SerializeField] private NumberImage _equipedAbilityValueBg;

	[SerializeField] private NumberImage _bonusValue;

	/// <summary> 装備品で上限を適用している際に表示する </summary>
	[SerializeField] private GameObject _alertIcon;

	public OnTapAlertIconDelegate onTapAlertIcon;

	#endregion Serialized Fields

	private AbilityType _abilityType;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the alert icon
		WireTaps(new GameObject[] { _alertIcon }, new string[] { "OnTapAlert" });
	}

	public void SetUp(AbilityType abilityType, int abilityValue, int equipedValue, int bonusValue = 0, bool showAlertIcon = false)
	{
		_abilityType = abilityType;

		// The base two-argument SetUp shows the plain ability value; the extra numbers are set
		// after it.
		SetUp(_abilityType, abilityValue);

		_abilityValueBg.SetNumber(abilityValue);
		_equipedAbilityValue.SetNumber(equipedValue);
		_equipedAbilityValueBg.SetNumber(equipedValue);

		// The bonus number appears only when it is positive; the default of 0 hides it.
		if(0 < bonusValue) {
			_bonusValue.SetNumber(bonusValue);
			_bonusValue.gameObject.SetActive(true);
		} else {
			_bonusValue.gameObject.SetActive(false);
		}

		_alertIcon.SetActive(showAlertIcon);
	}

	public void SetValueColor(Color color)
	{
		_abilityValue.color = color;
	}

	#region UI callbacks

	/// <summary>
	/// 警告アイコンタップ時
	/// </summary>
	void OnTapAlert()
	{
		// Does nothing when no listener is set, as after PersonalProfileAbilityInfo.Format clears
		// it.
		if(onTapAlertIcon != null) {
			onTapAlertIcon(_abilityType);
		}
	}

	#endregion
}
