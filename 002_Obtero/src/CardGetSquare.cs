/*
 * A square that, on stop, runs a card-get sequence. It may show a tutorial talk first, then raises
 * a shield, hides the footer and sub-header, and builds a card animation from the square's item
 * ids. A roulette button opens the animation, the chosen card is recorded and a talk plays before
 * the stop is reported finished. The animation drives the flow through the OnSelect,
 * OnCardJumpComplete, OnHide, OnHitToTarget and OnComplete callbacks. In the first tutorial the
 * card is stored only locally, and the end leads into a second talk and a spotlight on the card
 * button; otherwise the card is requested from the practice service.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

using Beltelio;

/// <summary>
/// カード入手スクエア
/// </summary>
public class CardGetSquare : RuntimeSquareBase 
{
	public override bool ignoreCameraFix{ get{ return true; }}

	private Vector3 _offset = new Vector3( 0, 120, 0);

	/// <summary>
	/// When stopped, the camera target is raised 120 units; for example, a base of (0, 300, 0)
	/// becomes (0, 420, 0).
	/// </summary>
	public override Vector3 GetCameraPosition( bool isStop )
	{
		var position = base.GetCameraPosition( isStop );
		if( isStop ) position += _offset;
		return position;
	}

	/// <summary>
	/// Filled in SetUp, which must therefore run before PlayGetCardAnimation reads the item ids.
	/// </summary>
	private CardGetSquareAttrsData attrs;

	public override void SetUp(PracticeController practiceController, int index, SquareBase square, SquareData squareData, System.Action onPassFinished=null, System.Action onStopFinished=null)
	{
		base.SetUp( practiceController, index, square, squareData, onPassFinished, onStopFinished );

		attrs = squareData.GetTypedAttrs<CardGetSquareAttrsData>();
	}

	public override void PrepareStop()
	{
		SetSolidWidgetsDisplay( false );
	}
	
	
	public override void OnStop()
	{
		PrepareStop();

		_practiceController.PlayAvatarAnimation( PlayerAvatarAnimation.AnimationName.Stand, false );

		if( MyUserData.Instance.IsInFirstTutorial() ){
			
			var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
			var storyData = tutorialState.storyInfo.cardGetBefore;
			var onComplit = new TalkBase.TalkCompleteDelegate( PlayGetCardAnimation );
			var button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_card_get_before" ));
			TalkLargeScene.Open(storyData, onComplit, closeType:TalkLargeScene.CloseType.Auto, buttonParams:button);
			
		}else{
			PlayGetCardAnimation();
		}
	}

	private void PlayGetCardAnimation()
	{
		// シールド
		_practiceController.ShowShield(10);

		// UI
		_practiceController.HideFooterUI();
		_practiceController.HideSubHeader();

		// カードアイテムデータを取得
		ItemData[] items = new ItemData[ attrs.itemIds.Count ];
		// Items keep the order of the attribute ids, one entry per id.
		for(int i=0; i<items.Length; i++){
			items[i] = MasterDataManager.GetItem( attrs.itemIds[i] );
		}

		// アニメーション
		var animation = _practiceController.cardGetAnimation;
		animation.Setup( _practiceController.cardButton.transform, items,
		                 OnSelect,
		                 OnCardJumpComplete,
		                 OnHide,
		                 OnHitToTarget,
		                 OnComplete );
		// Once the animation is shown, the card-roulette button appears with OnRouletteButtonPress
		// as its handler, first set to not enabled.
		animation.Show(()=>{

			// ボタンをセットアップ、消えたカードボタンを再表示
			_practiceController.rouletteButton.IsEnable = false;
			_practiceController.rouletteButton.Show(PracticeRouletteButton.ButtonType.CardRoulette, OnRouletteButtonPress, true);
		});

		//チュートリアルの場合はレイヤー入れ替え
		if( MyUserData.Instance.IsInFirstTutorial() ){
			// In the tutorial the animation is moved to the tutorial manager's layer;
			// OnUseCardBeforeGuideComplete later moves the layer to the card button.
			Beltelio.Singleton<TutorialManager>.Instance.ChangeLayer(animation.gameObject);
		}
	}

	private void OnRouletteButtonPress()
	{
		// The button is disabled and hidden and the shield removed, then an effect plays where the
		// button was before the card animation opens.
		_practiceController.rouletteButton.IsEnable = false;
		_practiceController.rouletteButton.Hide();
		
		_practiceController.HideShield();
		
		var position = _practiceController.rouletteButton.transform.position;
		_practiceController.AutoPlayAirBrushEffect( position );
		
		_practiceController.cardGetAnimation.Open();
	}

	private void OnSelect()
	{
		SoundManager.Instance.PlaySE(SeId.GetDicePopup);
		_practiceController.PlayAvatarAnimation( PlayerAvatarAnimation.AnimationName.KnockJump, false );
	}

	private void OnCardJumpComplete( int itemId )
	{
		// Shows again the footer and sub-header hidden in PlayGetCardAnimation.
		_practiceController.ShowFooterUI(false);
		_practiceController.ShowSubHeader(false);

		var practiceService = PracticeServiceGenerated.New();
		var practiceState = practiceService.GetState();
		
		if( MyUserData.Instance.IsInFirstTutorial() ){
			// ユーザーデータ更新
			var userItem = new UserItemLargeData();
			// In the tutorial no request is made; a local item record with a fixed id is added to
			// the user data, then success runs at once.
			userItem.id           = 1; // ダミー
			userItem.createdAt    = Beltelio.Util.DateTimeUtil.Now;
			userItem.itemId       = itemId;
			userItem.havingAmount = 1;
			userItem.userId       = MyUserData.Instance.id;
			MyUserData.Instance.AddOrUpdateUserItem( userItem );

			OnGetCardSuccess();
		}else{
			// Outside the tutorial the server call uses the practice token; success continues in
			// OnGetCardSuccess, and failures go to the controller's ReportError.
			practiceService.GetCard( itemId, practiceState.practiceToken, OnGetCardSuccess, _practiceController.ReportError );
		}
	}

	private void OnGetCardSuccess()
	{
		if( MyUserData.Instance.IsInFirstTutorial() ){
			
			var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
			var storyData = tutorialState.storyInfo.cardGetRouletteAfter;
			var onComplit = new TalkBase.TalkCompleteDelegate( ()=>{
				// シャッター音再生、カード取得演出
				_practiceController.cardGetAnimation.GetCard();
				SoundManager.Instance.PlaySE(SeId.GetItem);
			} );
			var button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_card_get_roulette_after" ));
			TalkLargeScene.Open(storyData, onComplit, closeType:TalkLargeScene.CloseType.Auto, buttonParams:button);
			
		}else{
			// シャッター音再生、カード取得演出
			_practiceController.cardGetAnimation.GetCard();
			SoundManager.Instance.PlaySE(SeId.GetItem);

			// This talk has no callback; the stop is finished later by OnComplete when the
			// animation ends.
			TalkPlay();
		}
	}

	/// <summary>
	/// Passed to the animation's Setup; it does nothing here.
	/// </summary>
	private void OnHide()
	{
	}
	
	private void OnHitToTarget()
	{
		_practiceController.cardButton.Setup();
		_practiceController.cardButton.Shake( 20, null, 0.1f );
		
		_practiceController.cardGetSpark.gameObject.SetActive(true);
		_practiceController.cardGetSpark.Play();
	}
	
	private void OnComplete()
	{
		_practiceController.PlayAvatarAnimation( PlayerAvatarAnimation.AnimationName.Stand, false );
		
		if(MyUserData.Instance.IsInFirstTutorial())
		{
			var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
			var storyData = tutorialState.storyInfo.cardGetAfter;
			var onComplit = new TalkBase.TalkCompleteDelegate( ()=>{
				
				// Points at the square three ahead of this one.
				_practiceController.ShowSquareArrow( _squareIndex + 3 );
				
				// Called by name after 0.5 seconds, so the string must match the method name
				// below.
				Invoke("RunUseCardBeforeGuide", 0.5f);
			} );
			var button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_card_get_after"));
			TalkLargeScene.Open(storyData, onComplit, closeType:TalkLargeScene.CloseType.Auto, buttonParams:button);
			
		}else{
			_onStopFinished();
		}
	}
	
	private void RunUseCardBeforeGuide(){
		var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
		TalkLargeScene.Open( tutorialState.storyInfo.cardUseBefore, OnUseCardBeforeGuideComplete, closeType:TalkLargeScene.CloseType.Auto );
	}

	private void OnUseCardBeforeGuideComplete()
	{
		// The stop is reported finished before the layer change and spotlight on the card button.
		_onStopFinished();

		// レイヤーをカード獲得コンポーネントのものに戻す
		Beltelio.Singleton<TutorialManager>.Instance.ChangeLayer(_practiceController.cardButton.gameObject);
		// スポットライトをあてる
		Beltelio.Singleton<TutorialManager>.Instance.spotlight.Show(_practiceController.cardButton.transform, null, 0, 1.2f);
	}
	
	public override void OnLeave()
	{
		// Shows again the widgets hidden when the player stopped.
		SetSolidWidgetsDisplay( true );
	}
}
