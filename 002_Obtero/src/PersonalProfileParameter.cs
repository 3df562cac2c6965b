/*
 * A serializable bundle of widgets for one ability value: foreground and background numbers, a max
 * marker, a stamina penalty arrow, and an alert icon for capped values. Init records the value's
 * starting x position and hooks the alert button. SetNumber writes the value; when capped, it
 * shows the alert and moves the numbers beside it, and otherwise it restores the recorded x.
 * SetPenalty colours the arrow and the value by stamina level.
 */
using System;
using UnityEngine;
using static Obtero.Const;

[Serializable]
public class PersonalProfileParameter
{
	public delegate void AbilityCapDelegate(AbilityType abilityType);

	#region Serialized Fields

	[SerializeField]
	private AbilityType _abilityType;

	[SerializeField]
	private NumberImage _value;

	[SerializeField]
	private NumberImage _valueBG;

	[SerializeField]
	private GameObject _max;

	/// <summary> PersonalEquipedParameter時しか利用してない </summary>
	[SerializeField]
	private UISprite _penaltyArrow;

	/// <summary> スタミナペナルティ表示ブロック </summary>
	[SerializeField]
	private GameObject _penaltyArrowRoot;

	[SerializeField]
	private GameObject _abilityAlertIcon;

	/// <summary>
	/// Recorded by Init; the uncapped path of SetNumber moves the numbers back here, so Init must
	/// run before it.
	/// </summary>
	private Vector3 _valueBasePosition;

	/// <summary>
	/// Kept so that AlertReposition can be called again after the number's width changes, and
	/// skipped for uncapped values.
	/// </summary>
	private bool _isValueCapped = false;

	public AbilityCapDelegate onTapAlertIcon;

	public GameObject max { get { return _max; } }

	#endregion Serialized Fields

	public void Init()
	{
		if(_penaltyArrowRoot != null) {
			_penaltyArrowRoot.gameObject.SetActive(false);
		}

		if(_value != null) {
			_value.color = Color.black;
		}

		_valueBasePosition = _value.transform.localPosition;

		if(_abilityAlertIcon != null) {
			Button attentionButton = _abilityAlertIcon.GetComponent<Button>();
			if(attentionButton != null) {
				// A tap on the alert button calls OnTapAlert, which forwards _abilityType to
				// onTapAlertIcon.
				attentionButton.SetUp(new Button.ButtonParams(onClicked: () => {
					OnTapAlert();
				}));
			}
		}
	}

	public void SetNumber(int value, bool isCapped = false)
	{
		_isValueCapped = isCapped;

		if(_value != null) {
			_value.SetNumber(value);
		}

		if(_valueBG != null) {
			_valueBG.SetNumber(value);
		}

		// Alert display and number positioning happen only when an alert icon is assigned;
		// otherwise the numbers stay where they are.
		if(_abilityAlertIcon != null) {
			if(isCapped) {
				_abilityAlertIcon.SetActive(true);
				AlertReposition();
			} else {
				_abilityAlertIcon.SetActive(false);
				_value.transform.LocalX(_valueBasePosition.x);
				_valueBG.transform.LocalX(_valueBasePosition.x);
			}
		}
	}

	/// <summary>
	/// 上限値の数字サイズ変動に伴い、警告アイコンの位置を調整する
	/// </summary>
	public void AlertReposition()
	{
		if(_isValueCapped) {
			Bounds valueBounds = NGUIMath.CalculateRelativeWidgetBounds(_value.transform.parent, _value.transform);
			// Places the value beside the icon at icon x + 30 + half the number's width; an icon
			// at 100 with extents.x of 20 gives 150.
			float pos = _abilityAlertIcon.transform.localPosition.x + 30f + valueBounds.extents.x;
			_value.transform.LocalX(pos);
			_valueBG.transform.LocalX(pos);
		}
	}

	public void SetPenalty(int stamina)
	{
		// GetStaminaIconNumber turns stamina into a level. Levels 1 to 3 show the arrow in that
		// level's colour and tint the value; any other level hides the arrow and restores the
		// plain value colour.
		switch(SpriteNameUtil.GetStaminaIconNumber(stamina)) {
		case 1:
			// The arrow changes only when both the arrow sprite and its root are assigned; the
			// value tint applies separately.
			if(_penaltyArrow != null && _penaltyArrowRoot != null) {
				_penaltyArrowRoot.gameObject.SetActive(true);
				_penaltyArrow.color = ColorSelector.GetColorByName("img_stamina_icon_penalty_arrow_1");
			}
			if(_value != null) {
				_value.color = ColorSelector.GetColorByName("txt_stamina_icon_value_1");
			}
			break;
		case 2:
			if(_penaltyArrow != null && _penaltyArrowRoot != null) {
				_penaltyArrowRoot.gameObject.SetActive(true);
				_penaltyArrow.color = ColorSelector.GetColorByName("img_stamina_icon_penalty_arrow_2");
			}
			if(_value != null) {
				_value.color = ColorSelector.GetColorByName("txt_stamina_icon_value_2");
			}
			break;
		case 3:
			if(_penaltyArrow != null && _penaltyArrowRoot != null) {
				_penaltyArrowRoot.gameObject.SetActive(true);
				_penaltyArrow.color = ColorSelector.GetColorByName("img_stamina_icon_penalty_arrow_3");
			}
			if(_value != null) {
				_value.color = ColorSelector.GetColorByName("txt_stamina_icon_value_3");
			}
			break;
		default:     // 矢印を消す
			if(_penaltyArrow != null && _penaltyArrowRoot != null) {
				_penaltyArrowRoot.gameObject.SetActive(false);
			}
			if(_value != null) {
				_value.color = ColorSelector.GetColorByName("txt_stamina_icon_value");
			}
			break;
		}
	}

	/// <summary>
	/// 警告アイコンタップ時
	/// </summary>
	private void OnTapAlert()
	{
		if(onTapAlertIcon != null) {
			onTapAlertIcon(_abilityType);
		}
	}
}
