/*
 * Modal window for choosing the dungeon floor. It reads the highest enterable floor from the
 * dungeon state and builds one digit cell per decimal digit of that maximum. The player picks a
 * digit and steps the floor up or down by that digit's place value. Decide writes the choice back
 * to the shared dungeon state and closes, and OnClose then runs the callback given to Open once.
 * _selectedFloor is the only value that changes, and SetFloorNumber redraws every digit from it
 * after each change.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.State;
using UnityEngine;

public class DungeonFloorSelectWindow : WindowSceneRoot
{
	public delegate void OnCloseWindow ();

	/// <summary>
	/// The callback travels as the scene parameter and comes back through InitWithParam.
	/// </summary>
	public static void Open (OnCloseWindow onCloseWindow)
	{
		SceneManager.Instance.AddScene<DungeonFloorSelectWindow> (null, onCloseWindow, false);
	}

	[SerializeField]
	private GameObject _numbersRoot;

	[SerializeField]
	private FloorSelectorNumber _numberPrefab;

	private List<FloorSelectorNumber> _selectNumbers = new List<FloorSelectorNumber> ();
	private int _selectedFloor = 1;
	private int _minFloor = 1;
	private int _maxFloor = 999999;
	private int _selectedNumberIndex = 0;
	private int _maxIndex = 0;
	/// <summary>
	/// The step for plus and minus, equal to 10 to the power of the selected digit index.
	/// </summary>
	private int _ratio = 1;
	private OnCloseWindow _onCloseWindow = null;

	// 0のときに数字を選択したときとのずれ分調整
	private float _numberOffsetX = -68f;

	public override void Awake ()
	{
		base.Awake ();
		// as the prefab wired: the max, plus, minus and decide buttons; and filled: the number cell's prefab (each cell wires its own tap)
		WireTaps ("OnTapMax", "OnTapPlus", "OnTapMinus", "OnTapDecide");
		_numberPrefab = Resources.Load<FloorSelectorNumber> ("FloorSelectorNumber");
	}

	public override void InitWithParam (object sceneParam)
	{
		base.InitWithParam (sceneParam);

		_onCloseWindow = (OnCloseWindow)sceneParam;
	}

	public override void InitAsync (Action onComplete)
	{

		DungeonState state = DungeonLogic.GetState ();
		_maxFloor = state.dungeonInfo.canEnterMaxFloor;

		// Counts the decimal digits of the maximum; for example, 345 goes to 34 and then 3, giving
		// cntNum 3 and _maxIndex 2.
		int cntNum = 1;
		int maxFloor = _maxFloor;
		while (maxFloor >= 10) {
			maxFloor /= 10;
			cntNum++;
		}
		_maxIndex = cntNum - 1;

		if (_selectNumbers == null) {
			_selectNumbers = new List<FloorSelectorNumber> ();
		}

		// Cells from a previous opening are destroyed before the new ones are added.
		ClearNumberList ();

		for (int i = 0; i < cntNum; i++) {
			var go = NGUITools.AddChild (_numbersRoot, _numberPrefab.gameObject);
			var floorNumber = go.GetComponent<FloorSelectorNumber> ();
			floorNumber.SetUp (i, OnTapNumber);
			// Each cell moves further left, so index 0 is the rightmost (ones) digit and higher
			// indices hold higher places.
			floorNumber.transform.localPosition = new Vector3 (_numberOffsetX * i, 0, 0);
			
			_selectNumbers.Add (floorNumber);
		}

		_selectedFloor = state.selectedFloor;
		// Every opening resets the selection to the ones digit with a step of 1.
		_selectedNumberIndex = 0;
		_ratio = 1;

		SetSelectedFrameActive (_selectedNumberIndex);

		SetFloorNumber ();

		base.InitAsync (onComplete);
	}

	public override void Format ()
	{
		base.Format ();

		ClearNumberList ();
	}

	private void SetSelectedFrameActive (int index)
	{
		if (_selectNumbers == null || _selectNumbers.Count == 0) {
			return;
		}

		foreach (var floorNumber in _selectNumbers) {
			floorNumber.SetSelectedFrameActive (floorNumber.index == index);
		}
	}

	private void SetFloorNumber ()
	{
		if (_selectNumbers == null) {
			return;
		}

		// Starts at the highest place: _maxIndex 2 gives 100, and floor 207 shows 2, 0 and 7 on
		// indices 2, 1 and 0.
		int ratio = 1;
		for (int count = 0; count < _maxIndex; count++) {
			ratio *= 10;
		}

		int operationFloor = _selectedFloor;

		for (int index = _maxIndex; index >= 0; index--) {
			if (ratio == 0) {
				break;
			}

			_selectNumbers [index].SetNumber (operationFloor / ratio);

			operationFloor %= ratio;
			ratio /= 10;
		}

	}


	private void OnTapNumber (int index)
	{
		_selectedNumberIndex = index;
		SetSelectedFrameActive (_selectedNumberIndex);

		_ratio = 1;

		// For example, tapping index 2 makes the step 100.
		for (int count = 0; count < _selectedNumberIndex; count++) {
			_ratio *= 10;
		}

		Debug.Log ("_ratio:" + _ratio);
	}

	private void OnTapMax ()
	{
		_selectedFloor = _maxFloor;
		SetFloorNumber ();
	}

	private void OnTapPlus ()
	{
		int floor = _selectedFloor + _ratio;

		// Plus clamps to the maximum; for example, 340 + 100 with a maximum of 345 becomes 345.
		if (floor > _maxFloor) {
			floor = _maxFloor;
		}

		_selectedFloor = floor;

		SetFloorNumber ();
	}

	private void OnTapMinus ()
	{
		int floor = _selectedFloor - _ratio;

		// Minus does not clamp: a step that would go below floor 1 is ignored, so floor 5 with
		// step 10 stays at 5.
		if (floor < _minFloor) {
			return;
		}

		_selectedFloor = floor;

		SetFloorNumber ();
	}

	private void OnTapDecide ()
	{
		var state = DungeonLogic.GetState ();
		// The choice is stored in the shared state before closing, so the close callback already
		// sees the new floor.
		state.selectedFloor = _selectedFloor;

		Close ();
	}

	protected override void OnClose ()
	{
		base.OnClose ();

		if (_onCloseWindow != null) {
			_onCloseWindow ();
			// Cleared after the call so the callback runs at most once per opening.
			_onCloseWindow = null;
		}
	}

	private void ClearNumberList ()
	{
		if (_selectNumbers == null || _selectNumbers.Count == 0) {
			return;
		}

		foreach (var numberObject in _selectNumbers) {
			Destroy (numberObject.gameObject);
		}

		_selectNumbers.Clear ();
	}
}
