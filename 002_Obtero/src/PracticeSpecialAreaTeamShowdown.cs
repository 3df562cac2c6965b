/*
 * Adds the team showdown entry to the practice area list and handles its selection. AddAreaItem
 * appends the list parameter built from the practice state's showdown data and registers a handler
 * instance under the same area type. Selecting the area reports success with no next scene, then
 * enters the showdown through TeamShowdownLogic. That call either runs EnterShowdown to switch
 * scenes or passes the error metadata to CheckShowdownError.
 */
using System.Collections.Generic;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models;
using Beltelio;

/// <summary>
/// シーン用 : スペシャルエリア　チームショウダウン
/// </summary>
public class PracticeSpecialAreaTeamShowdown : PracticeSpecialAreaItemBase
{
	public static void AddAreaItem( List<PracticeListAreaItemBase.AreaItemParam> areaItemParams, Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> specialAreas )
	{
		var practiceState = PracticeServiceGenerated.New().GetState() ;
		PracticeListAreaItemBase.AreaItemParam teamShowdownParam = new PracticeListAreaItemBase.AreaItemParam( PracticeListAreaItemBase.AreaItemType.TeamShowdown, practiceState.showdownPracticeData ) ;
		areaItemParams.Add( teamShowdownParam ) ;
		// Dictionary.Add throws if a TeamShowdown handler is already registered, so this can run
		// only once per dictionary.
		specialAreas.Add( PracticeListAreaItemBase.AreaItemType.TeamShowdown, new PracticeSpecialAreaTeamShowdown() ) ;
	}

	public override void OnSelectArea( ToggleListItem.ToggleItemParam toggleParam, SuccessDelegate onSuccess, System.Action reloadCurrentAreaList )
	{
		// いい感じにシーン遷移させたいので、成功にすると指定シーン以外に行けなくなる件
		if ( null != onSuccess ) { onSuccess( PracticeListScene.NextSceneType.None ) ; }
		
		var state = PracticeServiceGenerated.New().GetState() ;
		TeamShowdownLogic.Setup( state.showdownPracticeData.eventId, MyUserData.Instance.practicePlayer.id ) ;
		TeamShowdownLogic.Enter( EnterShowdown, delegate( Metadata meta ) {
			CheckShowdownError( meta, reloadCurrentAreaList ) ;
		} ) ;
	}

	/// <summary>
	/// チームショウダウンのシーン遷移関係はちゃんと考えていないで実装してしまったので、わりとひどい
	/// </summary>
	void EnterShowdown()
	{
		var state = TeamShowdownLogic.GetState() ;
		// The flag is set on the shared showdown state before the transition starts.
		state.ignoreEnterCheck = true ;
		var currentScene = SceneManager.Instance.GetActiveScene<CommonScene>() ;
		currentScene.StartTransition( () => {
			SceneManager.Instance.ChangeScene<TeamShowdownScene>( null, true ) ;
		} ) ;
	}

	void CheckShowdownError( Metadata meta, System.Action reloadCurrentAreaList )
	{
		// A response without error data is treated as a system error.
		ErrorData.ErrorId errId = ( meta.error != null ) ? meta.error.errorId : ErrorData.ErrorId.System ;
		System.Action closeHandle = null ;
	
		// Expired events reload the area list when the dialog closes. A team mismatch or a
		// client-decided error only shows the dialog, and anything else goes to the generic error
		// handler.
		switch( errId ) {
		case ErrorData.ErrorId.EventOutOfDate:
		case ErrorData.ErrorId.MiniGameExpired:
			closeHandle = reloadCurrentAreaList ;// 最新のデータ取得しなおし
			break ;
		case ErrorData.ErrorId.TeamBattleNotMatch:
			closeHandle = delegate() {} ;	// チームと一致していません
			break ;
		}
		
		// クライアント判定
		if( closeHandle == null && meta.error!= null && meta.error.actionType == ErrorData.ActionType.ApplicationDecide ){
			closeHandle = delegate() {} ;
		}

		if( closeHandle != null ) {
			SystemMessageManager.Instance.OpenDialog(
				Localization.instance.Get( "error_title" ),
				meta.message,
				SystemMessageManager.DialogButtonType.Ok, closeHandle
				, SeId.Button
				, SystemMessageManager.DialogButtonType.None, null, SeId.Button, null, null
			);
		} else {
			SystemMessageManager.Instance.HandleError( meta ) ;
		}
	}
}
