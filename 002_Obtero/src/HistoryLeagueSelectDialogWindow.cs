/*
 * A dialog that lets the player pick a history category, Koshien or interleague, and a league,
 * then reports the pair through the caller's delegate. InitWithParam takes the starting choice and
 * callback from a Param. Each tap on a type or league button stores the choice and calls
 * UpdateButton, which moves the two selection markers onto the matching buttons and hides league
 * buttons that have no master data. The execute button reports the chosen type and league, while
 * the OnClose override reports HistoryType.None and league 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models;
using Obtero.Service;

public class HistoryLeagueSelectDialogWindow : WindowSceneRoot
{
    public delegate void OnCloseHistoryParamSelectDelegate (KoshienHistoryScene.HistoryType historyType, int leagueId);
    public class Param
    {
		public KoshienHistoryScene.HistoryType historyType;
		public int leagueId;
		public OnCloseHistoryParamSelectDelegate onClose;

		public Param (KoshienHistoryScene.HistoryType historyType, int leagueId, OnCloseHistoryParamSelectDelegate onClose)
        {
			this.historyType = historyType;
			this.leagueId = leagueId;
			this.onClose = onClose;
        }
    }

	[SerializeField]
	private List<Button> _historyButtons;
	[SerializeField]
	private SelectEffect _historySelect;

	[SerializeField]
	private List<Button> _leagueButtons;
	[SerializeField]
	private SelectEffect _leagueSelect;

    [SerializeField]
    private List<RelativeScale> _relativeScales;

    private KoshienHistoryScene.HistoryType _historyType;
    private OnCloseHistoryParamSelectDelegate _onClose;
	/// <summary>
	/// -1 means no league is chosen; OnTapExecuteButton and OnClose send nothing while it stays
	/// negative.
	/// </summary>
	private int _selectLeague = -1;

	public override void Awake ()
	{
		base.Awake ();
		// as the scene file wired
		WireTaps ("OnClickType1", "OnClickType2", "OnClickLeague1", "OnClickLeague2", "OnClickLeague3", "OnTapExecuteButton", "OnTapCloseButton");
	}

	public override void InitWithParam (object sceneParam)
    {
        base.InitWithParam(sceneParam);

		Param param = sceneParam as Param;
		if (param != null) {
			_onClose = param.onClose;
		}
        _historyType = param.historyType;
		_selectLeague = param.leagueId;
		UpdateButton ();

        foreach(var scale in _relativeScales)
        {
            scale.enabled = true;
            scale.CalculateScale();
        }

		_historySelect.Select (true);
		_leagueSelect.Select (true);
    }

	private void UpdateButton()
	{
		// The type's integer value less one indexes _historyButtons; a value past the end of the
		// list leaves the marker where it was.
		int index = (int)_historyType - 1;

		Debug.Log ("Type:" + _historyType + "(" + index + ") Le:" + _selectLeague);

		if (index < _historyButtons.Count) {
			_historySelect.transform.position = _historyButtons [index].transform.position;
		}
		// Buttons map to league ids by position (button i shows league i + 1), which matches
		// OnClickLeague1 to OnClickLeague3 passing 1 to 3.
		for (int i = 0; i < _leagueButtons.Count; i++) {
			LeagueMinimumData leagueData = MasterDataManager.GetLeagueData (i + 1);
			if (leagueData != null) {
				_leagueButtons [i].gameObject.SetActive (true);

				// The marker moves only when a shown button's league id equals the selection, so
				// an id with no master data leaves it in place.
				if (_selectLeague == leagueData.id) {
					_leagueSelect.transform.position = _leagueButtons [i].transform.position;
				}
			} else {
				_leagueButtons [i].gameObject.SetActive (false);
			}
		}
	}
    /** ここからボタンイベント **/
    private void OnTapCloseButton ()
    {
        Close();
    }

	private void SelectType(KoshienHistoryScene.HistoryType section)
    {
        _historyType = section;

		UpdateButton ();
    }
	private void SelectSection(int section)
	{
		_selectLeague = section;

		UpdateButton ();
	}

	private void OnClickType1(){
		SelectType (KoshienHistoryScene.HistoryType.Koshien);
	}
	private void OnClickType2(){
		SelectType (KoshienHistoryScene.HistoryType.Interleague);
	}
	private void OnClickLeague1(){
		SelectSection (1);
	}
	private void OnClickLeague2(){
		SelectSection (2);
	}
	private void OnClickLeague3(){
		SelectSection (3);
	}

    protected void OnTapExecuteButton ()
    {
        // This calls the base close directly rather than this class's override, so the callback
        // gets the chosen type and league instead of None and 0.
        base.OnClose();
        if (_onClose != null && _selectLeague >= 0) {
			_onClose (_historyType, _selectLeague);
        }
    }

    protected override void OnClose ()
    {
        base.OnClose ();

        if (_onClose != null && _selectLeague >= 0) {
			_onClose (KoshienHistoryScene.HistoryType.None, 0);
        }
    }

    public override bool TryClose ()
    {
        // Back-style close requests always close the dialog and report that the request was
        // handled.
        Close ();
        return true;
    }
}
