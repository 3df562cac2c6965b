/*
 * A board square that, when the player stops on it, raises one ability gauge through a roulette
 * cut-in, or plays a talk instead when the gauge can no longer rise. SetUp reads the square's
 * attributes and builds the icon and animation sprite names from the ability type. OnStop may
 * insert a tutorial talk, then ShowAbilityRoulette starts the cut-in, which calls back
 * OnShowResult with the drawn amount, OnFireHit to refresh the meter and AnimationComplete at the
 * end. The _taskComplete counter is set in OnShowResult and counted down by CheckStopComplete, so
 * OnShowResult must run before AnimationComplete for _onStopFinished to fire exactly when the
 * count reaches zero.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

using Beltelio;
using Obtero;

/**
* 能力値スクエア
*/
public class AbilityGaugeSquare : AbilityGaugeSquareBase {
	/// <summary>
	/// Its name prefix is set in SetUp to the same base name as the icon; SwitchAnimationState
	/// tolerates it being unassigned.
	/// </summary>
	[SerializeField]
	private SpriteAnimationRealTime _spriteAnimationRealTime;

	/**
	* 能力値タイプ
	*/
	public AbilityType abilityType{ get; private set; }
	/**
	* 獲得量の抽選リスト
	*/
	public int[] abilityGauges{ get; private set; }
	
	// スクエアアタッチ属性
	private AbilityGaugeSquareAttrsData _attrs;

	// 演出終了カウンター
	private int _taskComplete;
	
	/**
	* アイコン
	*/
	public override UISprite icon
	{
		get
		{
			// The icon is the first widget of the second solid widget group, so the prefab needs
			// at least two groups; the 'as' cast gives null if that widget is not a UISprite.
			return _solidWidgetGroups[1].widgets[0] as UISprite;
		}
	}
	
	/**
	* セットアップ
	*/
	public override void SetUp( PracticeController practiceController,int index, SquareBase square, SquareData squareData, System.Action onPassFinished=null, System.Action onStopFinished=null )
	{
		base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished );

		_attrs        = squareData.GetTypedAttrs<AbilityGaugeSquareAttrsData>();
		abilityType   = _attrs.abilityType;
		// ToArray gives a separate array, so later rewriting of the draw list leaves the attribute
		// list as loaded.
		abilityGauges = _attrs.abilityGauges.ToArray();
 
		// For a type whose snake string is power, the icon sprite becomes
		// square_obj_ability_power_01 and the animation uses the prefix square_obj_ability_power_.
		string name = "square_obj_ability_"+abilityType.ToSnakeString()+"_";
		icon.spriteName = name+"01";
		icon.MakePixelPerfect();
		
		_spriteAnimationRealTime.namePrefix = name;
	}

	public override void PrepareStop()
	{
		SetSolidWidgetsDisplay(false);
	}
	
	public override void OnStop()
	{
		PrepareStop();

		_practiceController.StayAvatar();

		//起床チュートリアル中だったら
		if( MyUserData.Instance.IsInFirstTutorial() ){

			var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
			// Counts every stop on this kind of square during the first tutorial; the value 1
			// below marks the first such stop.
			tutorialState.timesStopOnAbilitySquare++;
			
			// 最初はサボり撃退前の会話を挿入する
			if( tutorialState.timesStopOnAbilitySquare == 1 ){
				// On the first tutorial stop the roulette starts only after this talk closes,
				// through the completion delegate.
				var data = tutorialState.storyInfo.abilityGaugeBefore;
				var onComplit = new TalkBase.TalkCompleteDelegate( ShowAbilityRoulette );
				var button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_ability_before" ));
				TalkLargeScene.Open(data, onComplit, closeType:TalkLargeScene.CloseType.Auto, buttonParams:button);
			}else{
				ShowAbilityRoulette();
			}
		} else {
			ShowAbilityRoulette();
		}
	}
	
	private void ShowAbilityRoulette()
	{
		var practiceState = PracticeServiceGenerated.New().GetState();

		// チュートリアル中じゃなかったら
		if( !MyUserData.Instance.IsInFirstTutorial() )
		{
			// 全てのパラメータが上限だったら空喋りしてリターン
			StoryData story;
			bool isMaxRankOrAbility = IsMaxRankOrAbility( abilityType, out story );
			if( isMaxRankOrAbility ){
				// When a limit is reached the gauge is left unchanged and no roulette runs; resume
				// data is saved and the stop finishes once the talk ends, without touching
				// _taskComplete.
				TalkPlay(story, ()=>{
					practiceState.SaveResumeData();
					_onStopFinished();
				});
				return;
			}
		}

		// Copied again on every stop, so a max conversion from an earlier stop with a team band
		// does not carry over.
		abilityGauges = _attrs.abilityGauges.ToArray();

		// チームブレイク中だったら上昇量が最大値になっている
		if(practiceState.HasTeamBand()){
			// Applied to the copy made just above, not to the attribute data.
			ConvertToMaxArray(abilityGauges);
		}

		// アニメーション管理クラスを表示
		_practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand, false);
		PracticeCutInScene.PlayAbiliyUpAnimation( _practiceController,
		                                          abilityType,
		                                          abilityGauges,
		                                          OnShowResult,
		                                          OnFireHit,
		                                          AnimationComplete,
		                                          _practiceController.GetAbilityMeter(abilityType).transform );
	}
	
	/// <summary>
	/// Receives the amount drawn by the roulette, adds it to the state and saves resume data before
	/// any talk starts.
	/// </summary>
	void OnShowResult( int number )
	{
		var practiceService = PracticeServiceGenerated.New();
		var practiceState = practiceService.GetState();
		// ユーザーデータを更新
		practiceState.AddAbilityGauge( abilityType, number );
		practiceService.SaveResumeData();

		// データを更新
		// チュートリアル
		if( MyUserData.Instance.IsInFirstTutorial() ){
			// Two completions are awaited in the tutorial: the cut-in's AnimationComplete and the
			// talk button's path to CheckStopComplete.
			_taskComplete = 2;

			var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();		
			
			StoryData story;
			Button.ButtonParamsForLabelText button;

			// 初ルーレット
			if( tutorialState.timesStopOnAbilitySquare == 1 ){
				story = tutorialState.storyInfo.abilityGaugeRouletteAfter;
				// On the first roulette the button leads to one more talk
				// (ShowAbilityUpCompleteSerif), whose end does the second countdown.
				button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_ability_gauge_roulette_after" ), onClicked:ShowAbilityUpCompleteSerif );
			}
			// 2回目以降
			else{
				story = tutorialState.storyInfo.abilityGaugeAgainAfter;
				// On later tutorial stops the button does the second countdown directly.
				button = new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_ability_gauge_again_after" ), onClicked:CheckStopComplete );
			}
			
			TalkLargeScene.Open(story, closeType:TalkLargeScene.CloseType.Manual, buttonParams:button);
		}
		// チュートリアル中じゃなかったら
		else{
			// Outside the tutorial only AnimationComplete counts down; TalkPlay is given no
			// completion callback.
			_taskComplete = 1;
			
			TalkPlay();
		}
	}

	/**
	* アビリティアップ完了喋り
	*/
	private void ShowAbilityUpCompleteSerif()
	{
		var tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();

		// Plays into the talk scene already open, which the Manual close type above kept on
		// screen.
		var talkScene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
		talkScene.Play(
			tutorialState.storyInfo.abilityGaugeAfter
			,     ()=>{
						CheckStopComplete();  // 足踏みを進めて良い
						_practiceController.SpotlightDiceButton(); // ダイスボタンにスポットライト
					}
			,null
			,TalkLargeScene.CloseType.Auto
			,false
			,buttonParams:( new Button.ButtonParamsForLabelText( Localization.instance.Get( "tut_button_ability_gauge_after" )) )
		);
	}

	private void AnimationComplete()
	{
		CheckStopComplete();
	}

	private void CheckStopComplete()
	{
		// Tutorial example: 2, then the animation end makes it 1, then the talk path makes it 0
		// and the stop finishes.
		_taskComplete--;
		
		if( _taskComplete == 0 ){
			_onStopFinished();
		}
	}

	private void OnFireHit()
	{
		_practiceController.UpdateAbilityMeter( abilityType );
	}

	public override void OnLeave()
	{
		// Shows the widgets again that PrepareStop hid when the player stopped.
		SetSolidWidgetsDisplay(true);
	}

	public override void SwitchAnimationState( bool isActivate )
	{
		base.SwitchAnimationState( isActivate );
		
		if( _spriteAnimationRealTime != null ) _spriteAnimationRealTime.enabled = isActivate;
	}
}
