/*
 * Shows one team showdown area in the practice area list. SetUp reads the ShowdownPracticeData
 * from the list parameter and draws the thumbnail, event name and current ally count. Init starts
 * a one-second repeat of RefreshRemainTime, which Format cancels. Each tick refreshes the event's
 * remaining time and the teamwork gauge with its countdown.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Common ;
using Obtero.Assets ;
using Obtero.Models.Data ;
using Obtero.Models.State ;
using Obtero.Service;
using System ;
using Beltelio.Util ;

/// <summary>
/// エリア選択用リストアイテム : チームショウダウン
/// </summary>
public class PracticeTeamShowdownListItem : PracticeListEventAreaItem
{
	[SerializeField]
	UISprite _areaImage ;
	[SerializeField]
	UILabel _areaName ;
	[SerializeField]
	UILabel _remainingTime ;

	[SerializeField]
	UISlider _teamworkGauge ;
	[SerializeField]
	GameObject _attackedPlayerRoot ;
	[SerializeField]
	NumberImage _attackedPlayerNumber ;
	[SerializeField]
	GameObject _teamworkTimeRoot ;
	[SerializeField]
	NumberImage _teamworkRemainTime ;

	ShowdownPracticeData _showdownPracticeData ;
	
	public override void Init()
	{
		base.Init() ;
		// The first refresh runs 0.1 seconds after Init, then every second until Format calls
		// CancelInvoke.
		InvokeRepeating( "RefreshRemainTime", 0.1f, 1.0f ) ;
	}

	public override void Format()
	{
		base.Format() ;
		CancelInvoke( "RefreshRemainTime" ) ;
	}

	public override void SetUp( ListItemParam listItemParam )
	{
		base.SetUp( listItemParam ) ;
		_showdownPracticeData = listItemParam.val as ShowdownPracticeData ;
		// With the wrong parameter type the field stays null, so RefreshRemainTime returns without
		// drawing.
		if( _showdownPracticeData == null ) {
			Debug.LogError( "param is null" ) ;
			return ;
		}

		int eventId = _showdownPracticeData.eventId ;
		SetEventId( eventId ) ;

		PracticeState state = PracticeServiceGenerated.New().GetState() ;

		var teamEventCheerDetail = state.GetEnableTeamEventCheer( TeamEventCheerLargeData.Type.ExperienceAndBattlePointUp ) ;
		string spriteName = null ;
		// The _02 thumbnail is used while an ExperienceAndBattlePointUp cheer is enabled, and _01
		// otherwise.
		if( teamEventCheerDetail != null && teamEventCheerDetail.IsEnable() ) {
			spriteName = $"map_thumb_{eventId}_02" ;
		} else {
			spriteName = $"map_thumb_{eventId}_01" ;
		}
		var assetInfo = AssetInfo.FromPracticeListThumbnail() ;
		_areaImage.Show( assetInfo.AssetBundleName, assetInfo.AssetName, spriteName ) ;

		if( _areaName != null ) {
			var eventData = MasterDataManager.GetEvent( eventId ) ;
			_areaName.text = ( eventData != null ) ? eventData.name : string.Empty ; 
		}

		// チームショウダウン
		int currentPlayerNum = _showdownPracticeData.currentAllyPlayerNum ;
		_attackedPlayerNumber.SetNumber( currentPlayerNum ) ;
		// The count root is hidden when no ally is present.
		_attackedPlayerRoot.SetActive( currentPlayerNum > 0 ) ;
	}

	void RefreshTeamworkTimeDisplay()
	{
		var teamEventFeverData = _showdownPracticeData.teamEventFeverPoint ;

		float gaugePercent = teamEventFeverData.percent ;
		// The countdown shows only while the gauge is exactly 1 and the fever has not expired.
		if( teamEventFeverData.expiredAt >= DateTimeUtil.Now && gaugePercent == 1.0f ) {
			_teamworkTimeRoot.SetActive( true ) ;
			TimeSpan ts = teamEventFeverData.expiredAt - DateTimeUtil.Now ;
			// Example: 3 minutes 5 seconds left shows 03:05. Only minutes and seconds are
			// formatted, so 1 hour 2 minutes 3 seconds also shows 02:03.
			string timer = new DateTime( 0 ).Add( ts ).ToString( "mm:ss" ) ;// System.DateTimeに変換して表示
			_teamworkRemainTime.SetNumberFormat( timer ) ;
		} else {
			_teamworkTimeRoot.SetActive( false ) ;
			if( gaugePercent == 1.0f ) {
				// 1.0fのままだと消費を表示したときにBarが消えるので、0.0fに持っていく
				// 二個表示させればいいじゃん、というのが本当なんだろうけど
				gaugePercent = 0.0f ;
			}
		}
		_teamworkGauge.value = gaugePercent ;
	}
	
	void RefreshEventTime()
	{
		// フラットItemの場合で更新 = more2と変更ないので
		var eventData = MasterDataManager.GetEvent( _eventId ) ;
		if( eventData != null ) {
			_remainingTime.text = DateTimeUtil.RemainingTime( eventData.endAt ) ;
		} else {
			Debug.Log( $"event: {_eventId} is null" ) ;
		}
	}

	void RefreshRemainTime()
	{
		if( _showdownPracticeData == null ) {
			return ;
		}
		RefreshEventTime() ;
		RefreshTeamworkTimeDisplay() ;
	}
}
