/*
 * Lets the player pick one league in a dialog and reports the pick to the caller through the
 * onClose delegate. InitWithParam maps button i to league id i+1. It hides buttons whose league is
 * missing from master data and disables the button of the league passed in. A league tap stores
 * its number and closes; OnClose then calls the delegate only when a league was stored, so closing
 * any other way reports nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models.Data;

public class KoshienLeagueSelectDialogWindow : WindowSceneRoot
{
	public class Param
	{
		public int leagueId;
		public OnCloseLeagueSelectDelegate onClose;
		
		public Param(int leagueId, OnCloseLeagueSelectDelegate onClose)
		{
			this.leagueId = leagueId;
			this.onClose  = onClose;
		}
	}
	
	public delegate void OnCloseLeagueSelectDelegate(int leagueId); 
	
	[SerializeField] List<Button> _leagueButtons = null;
	[SerializeField] List<RelativeScale> _relativeScales = null;

	OnCloseLeagueSelectDelegate _onClose;
	int _selectLeague = -1;

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired
		WireTaps("OnClickLeague1", "OnClickLeague2", "OnClickLeague3", "OnTapCloseButton");
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		Param param = sceneParam as Param;

		if (param != null)
		{
			_onClose = param.onClose;
		}
		
		// -1 means nothing picked, and OnClose skips the delegate for it.
		_selectLeague = -1;

		for(int i = 0; i < _leagueButtons.Count; ++i)
		{
			LeagueMinimumData leagueData = MasterDataManager.GetLeagueData(i + 1);
			
			bool isExistSection = leagueData != null;

			// 表示できる区分のボタンのみ表示
			if( isExistSection && param != null ) 
			{
				// Only a param gives the current league; without one, the shown buttons keep their
				// enabled state.
				_leagueButtons[i].IsEnabled = (param.leagueId != leagueData.id);
			}
			
			_leagueButtons[i].gameObject.SetActive(isExistSection);
		}
		
		// ボタンのサイズ変更に伴いスケールを再計算
		foreach (var rs in _relativeScales)
		{
			rs.enabled = true;
			rs.CalculateScale();
		}
	}

	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Format()
	{
		base.Format();
	}

	#region 基本シーンイベント
	private void OnTapCloseButton()
	{
		Close();
	}
	
	#endregion
	
	#region その他イベント
	
	void SelectSection(int section)
	{
		_selectLeague = section;
		
		Close();
	}
	
	private void OnClickLeague1()
	{
		SelectSection(1);
	}

	private void OnClickLeague2()
	{
		SelectSection(2);
	}
	
	private void OnClickLeague3()
	{
		SelectSection(3);
	}
	#endregion
		
	#region ウィンドウダイアログ仕様
	protected override void OnClose()
	{
		base.OnClose();

		if( _onClose != null && _selectLeague >= 0 )
		{
			_onClose(_selectLeague);
		}
	}

	public override bool TryClose()
	{
		Close();
		return true;
	}
	#endregion
}
