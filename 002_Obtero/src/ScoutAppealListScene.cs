/*
 * Shows the list of player appeals that can be scouted, along with the player's remaining scout
 * count. InitAsync reuses the appeal search cached in ScoutService's state, or creates it and runs
 * a first search. StartScene and every later search or successful scout redraw the list from that
 * cached state. The footer's reload and condition buttons rerun the search, while each row's
 * detail opens a profile dialog and its execute action goes through a confirm window before
 * calling the scout service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;

using Obtero.Service;

public class ScoutAppealListScene : SceneRoot
{
#region SerializeField
	[SerializeField] private ListContainer	_listContainer;
	[SerializeField] private UILabel		_scoutNumLabel;
	[SerializeField] private UIAtlas		_buttonAtlas;
#endregion
#region Field
	/// <summary>
	/// Points at the search data held in ScoutService's state, so rows and conditions persist
	/// across visits to this scene.
	/// </summary>
	private ScoutState.SearchAppealData	_searchAppealData;
#endregion
#region Properties
	public override BgmId bgmId { get { return BgmId.Common; } }
#endregion


	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file filled the list's row prefab.
		_listContainer.SetListItemPrefab( Resources.Load<ScoutAppealListItem>( "ScoutAppealListItem" ) );
		// as the scene file wired
		WireTaps( "OnTapBack" );
	}

	/// <summary>
	/// When cached search data exists, no request is made and the earlier results are shown again.
	/// On a failed first search, the base init still completes before the error is handled, and
	/// SetList then shows the empty state.
	/// </summary>
	public override void InitAsync( System.Action onComplete )
	{
		var state = ScoutService.New().GetState();
		
		_searchAppealData = state.searchAppealData;
		if( _searchAppealData == null )
		{
			_searchAppealData = state.GetOrCreateSearchAppealData();
			
			var condition = _searchAppealData.searchCondition;
			// The first search uses only the stored rank and position; play style, block and talk
			// type are applied later by Search.
			ScoutService.New().InitSearchAppeal( condition.rankId, condition.positionType,
				( userAppealList ) =>
				{
					base.InitAsync( onComplete );
				}
				,
				(metadata) =>
				{
					base.InitAsync( onComplete );
					Singleton<SystemMessageManager>.Instance.HandleError( metadata );
				}
			);
		}
		else
		{
			base.InitAsync( onComplete );
		}
	}

	public override void StartScene()
	{
		base.StartScene();
		// Runs after the base start, so the list is built once the scene is active.
		SetList();
	}

	public override void Format()
	{
		base.Format();
		
		_listContainer.Clear();
	}


	// スカウトページヘッダ
	public override string GetHeader()
	{
		return Localization.instance.Get("header_scout");
	}
	
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.TitleWithBackground;
	}
	
	
	private void SetList()
	{
		this.ShowScoutNum();

		// The list is always read back from the stored search data, not from any service
		// callback's argument.
		var appealList = _searchAppealData.searchAppealBoards;

		// リストの削除
		_listContainer.Clear();
		
		// A null list and an empty list are treated alike: only the no-item view is shown.
		if( appealList == null || appealList.Count == 0 )
		{
			_listContainer.NoItemRootSetActive( true );
			return;
		}
		
		//　リストが0じゃない場合のみリストを表示
		_listContainer.NoItemRootSetActive( false );

		List<ListItemParam> paramList = new List<ListItemParam>();
		foreach( var appeal in appealList )
		{
			// Every row here uses the Scout execute type.
			var param = new ScoutAppealListItem.Param(
				appeal,
				ScoutAppealListItem.Param.ExecuteType.Scout,
				OnDetail,
				OnScout
				);
			
			paramList.Add( param );
		}
		
		StartCoroutine( CoSetList( paramList ) );
	}
	
	private IEnumerator CoSetList( List<ListItemParam> paramList )
	{
		// リストの生成を待機
		yield return new WaitForEndOfFrame();
		
		// リストの中身を設定してスライドを開始する。
		_listContainer.Set<ScoutAppealListItem>( paramList, false );
		_listContainer.StartSlide( SlideObject.SlideDirection.Left, 10, true );
	}
	
	private void ShowScoutNum()
	{
		var scoutState = ScoutService.New().GetState();
		// The remaining count is shown over a fixed 10; for example, 3 remaining gives "3/10".
		_scoutNumLabel.text = string.Format( "{0}/{1}", scoutState.scoutRemainCount, 10.ToString() );
	}
	
	private void PopupConditionWindow()
	{
		var condition = _searchAppealData.searchCondition;
		var param = new ScoutSearchConditionWindow.Param( condition.playStyle, condition.blockId, condition.talkType, OnSetCondition );
		ScoutSearchConditionWindow.Open( param );
	}
	
	private void PopupScoutComfirmWindow( UserAppealBoardDetailData userAppeal )
	{
		// With this game function enabled, the player writes a scout message, limited by the 500
		// passed to the window; otherwise a plain yes/no dialog scouts without a message.
		if( ApplicationLogic.IsEnableGameFunction( ApplicationLogic.GameFunction.Enable_V4_0_0 ) )
		{
			var windowTitle = Localization.instance.Get( "scout_appeal_list_scout_confirm_title" );
			var text = string.Format( Localization.instance.Get( "scout_appeal_list_scout_with_message_confirm_message" ), userAppeal.player.name );
			string scoutMessage = null;
			
			UserInputLimitMultilineWindow.Open
			(
				windowTitle,
				Localization.instance.Get( "scout_appeal_list_default_scout_message" ),
				500,
				text,
				closeButtonParams:  new Button.ButtonParams( Button.CommonButtonSpriteName.No,  null, SeId.Cancel,      false ),
				submitButtonParams: new Button.ButtonParams( Button.CommonButtonSpriteName.Yes, null, SeId.OK,          true ),
				onSubmitText: (t) =>
				{
					// The text is only stored on submit; the scout is sent from onCloseComplete
					// after the window has closed.
					scoutMessage = t;
					UserInputLimitMultilineWindow.CloseWindow();
				},
				onCloseComplete: () =>
				{
					// Closing with No leaves scoutMessage null, and an empty submission also sends
					// nothing.
					if( !string.IsNullOrEmpty( scoutMessage ) ){
						Scout (userAppeal, scoutMessage);
					}
				}
			);
		}
		else
		{
			var windowTitle = Localization.instance.Get( "scout_appeal_list_scout_confirm_title" );
			var text = string.Format( Localization.instance.Get( "scout_appeal_list_scout_confirm_message" ), userAppeal.player.name );
			DialogWindow.Open
			(
				windowTitle,
				text,
				new Button.ButtonParams( Button.CommonButtonSpriteName.No,  null,       SeId.Cancel,      false ),
				new Button.ButtonParams( Button.CommonButtonSpriteName.Yes, ()=> Scout(userAppeal), SeId.OK, true  )
			);
		}
	}
	
	private void PopupScoutResultWindow( UserAppealBoardDetailData userAppeal )
	{
		var windowTitle = string.Format( Localization.instance.Get("scout_appeal_list_scout_result_title"), userAppeal.player.name );
		var text = string.Format( Localization.instance.Get("scout_appeal_list_scout_result_message"), userAppeal.player.name );
		
		// Passing null for both buttons; closing the dialog redraws the list so the new remaining
		// scout count is shown.
		DialogWindow.Open
		(
			windowTitle,
			text,
			null,
			null,
			onCloseComplete: ()=> SetList()
		);
	}
	
	
	/// <summary>
	/// Rank and position always come from the stored condition, while the other three filters come
	/// from the caller.
	/// </summary>
	private void Search( UserAppealBoardDetailData.PlayStyle playStyle, int? blockId, UserAppealBoardDetailData.TalkType talkType)
	{
		// パラメータ設定
		var condition = _searchAppealData.searchCondition;
		ScoutService.New().SearchAppeal( condition.rankId, condition.positionType, playStyle, talkType, blockId,
			( userAppealList ) =>
			{
				SetList();
			}
			,
			(metadata) =>
			{
				Singleton<SystemMessageManager>.Instance.HandleError( metadata );
			}
		);
	}
	
	/// <summary>
	/// A null message sends the scout without text, which is the path the plain yes/no dialog
	/// takes.
	/// </summary>
	private void Scout( UserAppealBoardDetailData userAppeal, string message = null)
	{
		ScoutService.New().Scout( userAppeal, message,
			( scoutDetail, scoutRemainCount ) =>
			{
				PopupScoutResultWindow( userAppeal );
			}
			,
			(metadata) =>
			{
				Singleton<SystemMessageManager>.Instance.HandleError( metadata );
			}
		);
	}
	

	
	private void OnDetail( UserAppealBoardDetailData userAppeal )
	{
		SceneManager sceneManager = Singleton<SceneManager>.Instance;
		
		long userDataId = userAppeal.player.id;
		sceneManager.AddScene<ProfileDialogWindow>( null ,
			new ProfileDialogWindow.ProfileDialogSetting(0, userDataId ) );
	}
	
	private void OnScout( UserAppealBoardDetailData userAppeal )
	{
		PopupScoutComfirmWindow( userAppeal );
	}
	
	private void OnTapBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}
	
	private void OnTapCondition()
	{
		PopupConditionWindow();
	}

	private void OnTapShuffle()
	{
		// Reruns the search with the stored filters unchanged, which fetches a new set of appeals
		// for the same conditions.
		var condition = _searchAppealData.searchCondition;
		Search( condition.playStyle, condition.blockId, condition.talkType );
	}
	
	/// <summary>
	/// Called by the condition window with the chosen filters.
	/// </summary>
	private void OnSetCondition( UserAppealBoardDetailData.PlayStyle playStyle, int? blockId, UserAppealBoardDetailData.TalkType talkType )
	{
		Search( playStyle, blockId, talkType );
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}

	/// <summary>
	/// The first footer button reloads the list through OnTapShuffle, and the second opens the
	/// condition window; both labels come from _buttonAtlas.
	/// </summary>
	protected override FooterParam GetFooterParam()
	{
		return new FooterParam
		(
			CommonScene.FooterType.Footer2Button,
			true,
			new Button.ButtonParams( "btn_sub_txt_team_reload", OnTapShuffle, SeId.Button, labelAtlas: _buttonAtlas ),
			new Button.ButtonParams( "btn_sub_txt_input_condition", OnTapCondition, SeId.Button, labelAtlas: _buttonAtlas )
		);
	}
}
