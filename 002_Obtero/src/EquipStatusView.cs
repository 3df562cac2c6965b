/*
 * Shows a player's four current ability values and, in a column that can expand, the equipped
 * bonuses colored by sign. Init records each current number's resting x and the column's base
 * height once, and Awake, ShowCurrentParams and HideCurrentParams all make sure it has run. When a
 * current value is flagged as capped, its alert icon is shown and the number is shifted to sit
 * beside it; tapping the icon starts the cap process for that ability. PlayColumnSpread grows the
 * column and then reveals the bonuses, and PlayColumnClose hides them first and then shrinks the
 * column.
 */
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class EquipStatusView : MonoBehaviour
{
	[SerializeField]
	private UISprite _statusColumnSprite;

	[SerializeField]
	private GameObject _statusPitcherGroupObj;

	[SerializeField]
	private GameObject _statusFielderGroupObj;

	[SerializeField]
	private GameObject[] _displayedAlongWithEquippedParam;

	/// <summary>
	/// Target height for PlayColumnSpread; PlayColumnClose returns to the height Init read from the
	/// sprite.
	/// </summary>
	private int _spreadColumnHeight = 156;

	private int _baseColumnHeight;

	private int[] _currentParams;

	private int[] _equippedParams;

	/// <summary>
	/// Cap flags by index, parallel to _currentParams; null when the values came from an
	/// AbilityEntity, which means no index counts as capped.
	/// </summary>
	private bool[] _isCappedCurrentParams;

	private List<Vector3> _baseCurrentParamNumberPositions;

	[SerializeField]
	private NumberImage[] _currentParamNumbers;

	[SerializeField]
	private NumberImage[] _equippedParamNumbers;

	[SerializeField]
	private List<GameObject> _currentParamAlertIcons;

	/// <summary>
	/// Guards Init so the resting positions and height are read only once, before any number has
	/// been shifted.
	/// </summary>
	private bool _isInited;

	private Color _zeroEquippedParamColor;

	private Color _plusEquippedParamColor;

	private Color _minusEquippedParamColor;

	public void Awake()
	{
		// as the prefab filled: the four current numbers, each with its cap alert icon; and wired: each icon's tap
		_currentParamNumbers = new NumberImage[4];
		for (int i = 0; i < _currentParamNumbers.Length; i++)
		{
			_currentParamNumbers[i] = NGUITools.AddChild<NumberImage>(gameObject); _currentParamNumbers[i].name = "_currentParamNumber" + i;
			UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_currentParamAlertIcon" + i; m.target = gameObject; m.functionName = "OnTapAlert";
			_currentParamAlertIcons.Add(m.gameObject);
		}
		Init();
	}

	private void Init()
	{
		if (!_isInited)
		{
			_baseCurrentParamNumberPositions = new List<Vector3>();
			for (int i = 0; i < _currentParamNumbers.Length; i++)
			{
				_baseCurrentParamNumberPositions.Add(_currentParamNumbers[i].transform.localPosition);
			}
			_baseColumnHeight = _statusColumnSprite.height;
			_isInited = true;
			_zeroEquippedParamColor = ColorSelector.GetColorByName("txt_zero_param_equip_item");
			_plusEquippedParamColor = ColorSelector.GetColorByName("txt_plus_param_equip_item");
			_minusEquippedParamColor = ColorSelector.GetColorByName("txt_minus_param_equip_item");
		}
	}

	public void Setup(FieldingPositionType position)
	{
		// Exactly one of the pitcher and fielder groups is active afterwards.
		_statusPitcherGroupObj.SetActive(position == FieldingPositionType.Pitcher);
		_statusFielderGroupObj.SetActive(position != FieldingPositionType.Pitcher);
	}

	public void ShowCurrentParams(int param0, int param1, int param2, int param3, bool isCappedParam0 = false, bool isCappedParam1 = false, bool isCappedParam2 = false, bool isCappedParam3 = false)
	{
		// The flags default to false, so a call with only four values shows no alert icons.
		_currentParams = new int[4] { param0, param1, param2, param3 };
		_isCappedCurrentParams = new bool[4] { isCappedParam0, isCappedParam1, isCappedParam2, isCappedParam3 };
		ShowCurrentParams();
	}

	private void ShowCurrentParams()
	{
		if (!_isInited)
		{
			Init();
		}
		if (_currentParamAlertIcons != null)
		{
			// All icons are hidden first, so a flag cleared since the last call does not leave its
			// icon showing.
			foreach (GameObject currentParamAlertIcon in _currentParamAlertIcons)
			{
				currentParamAlertIcon.SetActive(false);
			}
		}
		// Runs only over indices present in both the values and the number widgets; any extra
		// values are not shown.
		for (int i = 0; i < _currentParams.Length && i < _currentParamNumbers.Length; i++)
		{
			NumberImage numberImage = _currentParamNumbers[i];
			_currentParamNumbers[i].SetNumber(_currentParams[i]);
			bool isValueCapped = false;
			if (_isCappedCurrentParams != null && i < _isCappedCurrentParams.Length)
			{
				isValueCapped = _isCappedCurrentParams[i];
			}
			Debug.Log("isCapped:" + isValueCapped + " i:" + i);
			if (_currentParamAlertIcons != null && i < _currentParamAlertIcons.Count)
			{
				_currentParamAlertIcons[i].gameObject.SetActive(isValueCapped);
			}
			// A capped number moves to the right of its icon: x = icon x + 30 + half the number's
			// width, so an icon at 100 with a 40-wide number gives 150. An uncapped number returns
			// to its recorded x, which undoes any earlier shift.
			if (isValueCapped)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(numberImage.transform.parent, numberImage.transform);
				float x = _currentParamAlertIcons[i].transform.localPosition.x + 30f + bounds.extents.x;
				PositionExtension.LocalX(_currentParamNumbers[i].transform, x);
			}
			else
			{
				PositionExtension.LocalX(_currentParamNumbers[i].transform, _baseCurrentParamNumberPositions[i].x);
			}
			_currentParamNumbers[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the right position group and reads each ability listed for that position, in list
	/// order, from the entity.
	/// </summary>
	public void ShowCurrentParams(FieldingPositionType position, AbilityEntity ability)
	{
		Setup(position);
		AbilityType[] abilityTypeList = position.GetAbilityTypeList();
		_currentParams = new int[abilityTypeList.Length];
		_isCappedCurrentParams = null;
		for (int i = 0; i < abilityTypeList.Length; i++)
		{
			// Only current values are set here. The caps array from any earlier call is
			// cleared, so no flags apply.
			_currentParams[i] = ability.GetAbilityValue(abilityTypeList[i]);
		}
		ShowCurrentParams();
	}

	public void HideCurrentParams()
	{
		if (!_isInited)
		{
			Init();
		}
		NumberImage[] currentParamNumbers = _currentParamNumbers;
		foreach (NumberImage numberImage in currentParamNumbers)
		{
			numberImage.gameObject.SetActive(false);
		}
	}

	public void SetEquippedParams(int param0, int param1, int param2, int param3)
	{
		_equippedParams = new int[4] { param0, param1, param2, param3 };
		SetEquippedParams();
	}

	/// <summary>
	/// Sets each bonus number and its color without changing visibility. Positive, negative and
	/// zero each get their own named color: +3 uses the plus color, and 0 uses the zero color.
	/// </summary>
	public void SetEquippedParams()
	{
		for (int i = 0; i < _equippedParams.Length && i < _equippedParamNumbers.Length; i++)
		{
			NumberImage numberImage = _equippedParamNumbers[i];
			int equippedParam = _equippedParams[i];
			Color color;
			if (equippedParam > 0)
			{
				color = _plusEquippedParamColor;
			}
			else if (equippedParam < 0)
			{
				color = _minusEquippedParamColor;
			}
			else
			{
				color = _zeroEquippedParamColor;
			}
			numberImage.SetNumber(equippedParam);
			numberImage.color = color;
		}
	}

	public void ShowEquippedParams(int param0, int param1, int param2, int param3)
	{
		SetEquippedParams(param0, param1, param2, param3);
		ShowEquippedParams();
	}

	/// <summary>
	/// Replaces every bonus with a dash in the zero color and leaves visibility as it is.
	/// </summary>
	public void ShowNotEquippedParams()
	{
		NumberImage[] equippedParamNumbers = _equippedParamNumbers;
		foreach (NumberImage numberImage in equippedParamNumbers)
		{
			numberImage.SetNumberFormat("-");
			numberImage.color = _zeroEquippedParamColor;
		}
	}

	/// <summary>
	/// Only makes the companion objects and bonus numbers visible; their values must already be
	/// set.
	/// </summary>
	private void ShowEquippedParams()
	{
		GameObject[] displayedAlongWithEquippedParam = _displayedAlongWithEquippedParam;
		foreach (GameObject gameObject in displayedAlongWithEquippedParam)
		{
			gameObject.SetActive(true);
		}
		NumberImage[] equippedParamNumbers = _equippedParamNumbers;
		foreach (NumberImage numberImage in equippedParamNumbers)
		{
			numberImage.gameObject.SetActive(true);
		}
	}

	public void HideEuippedParams()
	{
		GameObject[] displayedAlongWithEquippedParam = _displayedAlongWithEquippedParam;
		foreach (GameObject gameObject in displayedAlongWithEquippedParam)
		{
			gameObject.SetActive(false);
		}
		NumberImage[] equippedParamNumbers = _equippedParamNumbers;
		foreach (NumberImage numberImage in equippedParamNumbers)
		{
			numberImage.gameObject.SetActive(false);
		}
	}

	public void PlayEquippedParamAnimation()
	{
		ShowEquippedParams();
	}

	public void PlayColumnSpread()
	{
		// The bonuses are revealed in the tween's completion callback, after the column has
		// reached its spread height.
		HOTween.To(_statusColumnSprite, 0.25f, new TweenParms().Prop("height", _spreadColumnHeight).Ease(EaseType.EaseOutBack).OnComplete(delegate
		{
			ShowEquippedParams();
		}));
	}

	public void PlayColumnClose()
	{
		// The numbers are hidden before the shrink starts, the reverse of the order
		// PlayColumnSpread uses.
		HideEuippedParams();
		HOTween.To(_statusColumnSprite, 0.25f, new TweenParms().Prop("height", _baseColumnHeight).Ease(EaseType.EaseOutBack));
	}

	private void OnTapAlert(GameObject button)
	{
		// The icon's list index is used as the ability index: a fielder tapping icon 2 gets
		// fielderAbilityTypes[2]. The position comes from the main player's data, not from Setup.
		int iconIndex = _currentParamAlertIcons.FindIndex((GameObject m) => m == button);
		if (iconIndex != -1)
		{
			FieldingPositionType fieldingPositionType = MyUserData.Instance.mainPlayer.fieldingPositionType;
			AbilityType[] abilityTypes = ((fieldingPositionType != FieldingPositionType.Pitcher) ? Obtero.Const.fielderAbilityTypes : Obtero.Const.pitcherAbilityTypes);
			AbilityType type = abilityTypes[iconIndex];
			SceneRoot sceneRoot = Singleton<SceneManager>.Instance.GetCurrentMainScene() as SceneRoot;
			// The cap process gets the ability type, the user's equipped items as a list, the
			// league, and the current main scene's dialog color.
			EquippedAbilityCapProcess.StartProcess(type, MyUserData.Instance.GetMyEquippedItemsData(1).ToList(), MyUserData.Instance.league, sceneRoot.GetSystemMessageDialogColor());
		}
	}
}
