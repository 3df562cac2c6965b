/*
 * Lets the player pick one of their position's practice abilities and reports the choice through a
 * callback. Open packs the preselected ability, the player and the callback into a Param, which
 * InitWithParam receives as the scene parameter. InitAsync fills the meters and rows in list
 * order, and shows the close button only when an ability was passed in. Tapping a different
 * ability marks it and closes the window. Format hands _selectedAbility to the callback, so if the
 * close button is used it still holds the passed-in ability.
 */
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;
using System.Collections.Generic;

public class AbilitySelectWindow : WindowSceneRoot {

	public delegate void SelectDelegate(AbilityType? abilityType);

	[SerializeField] AbilitySelectItem[] _abilityItems;
	[SerializeField] AbilityMeter[] _abilityMeters;
	[SerializeField] GameObject _closeButton;

	Param _param;
	AbilityType? _selectedAbility;
	bool _isShowCloseButton;

	class Param {
		public AbilityType? 			selectedAbility;
		public PlayerLargeData 			player;
		public SelectDelegate 			onSelectedAbility;
	}

	public static void
	Open(AbilityType? selectedAbility, PlayerLargeData player, SelectDelegate onSelectedAbility) {
		Param param = new Param ();
		param.player = player;
		param.onSelectedAbility = onSelectedAbility;
		param.selectedAbility = selectedAbility;

		SceneManager.Instance.AddScene<AbilitySelectWindow> (sceneParam: param);
	}

	public override void Awake() {
		// The window held an item, on its collider, and a meter for each of the four practice abilities, as the scene file filled them.
		_abilityItems = new AbilitySelectItem[4];
		_abilityMeters = new AbilityMeter[4];
		for (int i = 0; i < 4; i++) {
			_abilityItems[i] = Instantiate(Resources.Load<AbilitySelectItem>("AbilitySelectItem"), transform); _abilityItems[i].name = "_abilityItem" + i; _abilityItems[i].gameObject.AddComponent<BoxCollider>();
			_abilityMeters[i] = Instantiate(Resources.Load<AbilityMeter>("AbilityMeter"), transform); _abilityMeters[i].name = "_abilityMeter" + i;
		}
		base.Awake();
		WireTaps(new GameObject[] { _closeButton }, new string[] { "OnCloseButtonClick" }); // as the scene file wired
	}

	public override void InitWithParam(object sceneParam) {
		_param = (Param) sceneParam;
		base.InitWithParam (sceneParam);
	}

	public override void InitAsync(System.Action onComplete) {
		_selectedAbility = null;
		if (_param == null || _param.player == null) {
			Debug.LogError ("_param is null");
			base.InitAsync (onComplete);
			return;
		}

		CloseAbilityMetersCover ();

		// With no preselected ability, the close button stays hidden and TryClose returns false,
		// so the window can only be left by picking an ability.
		_selectedAbility = _param.selectedAbility;
		_isShowCloseButton = _selectedAbility.HasValue;

		SetupAbility ();

		_closeButton.SetActive (_isShowCloseButton);

		base.InitAsync (onComplete);
	}

	void
	SetupAbility() {
		PlayerLargeData player = _param.player;
		if (player == null) {
			Debug.LogError ("player == null");
			return;
		}
		if (player.positionData == null) {
			Debug.LogError ("player.positionData == null");
			return;
		}

		// Index i ties the i-th practice ability to meter i and row i, so this list must hold at
		// least as many entries as there are meters.
		List<AbilityType> abilitis = player.positionData.abilityTypesForPractice;

		// The bonus is read once and added to every ability's own upper value; for example, an
		// upper of 60 with a bonus of 5 shows 65.
		int upperAbilityBonus = player.GetUpperAbilityBonus ();

		for (int i = 0; i < _abilityMeters.Length; i++) {
			AbilityType type = abilitis [i];
			_abilityMeters [i].Setup (
				abilityGauge: player.GetAbilityGauge (type), 
				abilityGaugeMax: player.GetAbilityGaugeMaxScale (type), 
				abilityType: type,
				abilityLevel: player.GetAbilityValue(type),
				abilityUpper: player.GetUpperAbility(type) + upperAbilityBonus
			);

			bool isSelected = _selectedAbility.HasValue ? type == _selectedAbility.Value : false;
			_abilityItems [i].Setup (type, OnSelectAbility, isSelected);
		}
	}

	void
	CloseAbilityMetersCover() {
		foreach (var ability in _abilityMeters) {
			if (ability != null) {
				ability.CloseCover();
			}
		}
	}

	void
	OnSelectAbility(AbilityType abilityType) {
		CloseAbilityMetersCover ();

		// Tapping the ability that is already selected only closes the meter covers and leaves the
		// window open.
		if (!_selectedAbility.HasValue
		|| _selectedAbility.Value != abilityType) {
			foreach (var item in _abilityItems) {
				item.Select (item.abilityType == abilityType);
			}
			_selectedAbility = abilityType;
			Close ();
		}
	}

	void
	OnCloseButtonClick() {
		Close ();
	}

	public override bool TryClose() {
		if (_isShowCloseButton) {
			OnCloseButtonClick ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// _param is cleared after the callback runs, so a second Format does not call it again.
	/// </summary>
	public override void Format () {
		if (_param != null && _param.onSelectedAbility != null) {
			_param.onSelectedAbility (_selectedAbility);
		}
		_param = null;
		base.Format ();
	}
}
