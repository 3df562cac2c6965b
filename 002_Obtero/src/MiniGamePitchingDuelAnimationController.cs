/*
 * Drives the visuals of one pitch in the pitching duel. Setup reads the throw-type list for the
 * current minigame and difficulty, picks the left or right layout from its first entry, and wires
 * up the target, ball, background and avatars; the avatars' setup callback then resets all poses.
 * For each pitch, CoReady plays the optional chance-time intro, PlayTargetMove starts the moving
 * target, and Throw stops the target, animates the ball and catcher, then plays batter and catcher
 * reactions chosen from the result. Scores and the cut-in grade come from the target's state, so
 * they reflect the last stopped pitch. _animationSuffix, _isLeft and _ballThrowTypes are set in
 * Setup and read by the later calls.
 */
using UnityEngine;
using Beltelio;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Models.State;
using static Obtero.Const;

public class MiniGamePitchingDuelAnimationController : MiniGameAnimationController
{

	#region Class

	[SerializeField]
	MiniGamePitchingDuelAvatar _pitchingAvatar = null;

	[SerializeField]
	MiniGamePitchingDuelBackGround _pitchingBackground = null;

	[SerializeField]
	MiniGamePitchingDuelBall _pitchingBall = null;

	[SerializeField]
	MiniGamePitchingDuelTarget _pitchingTarget = null;

	[SerializeField]
	MiniGamePitchingTargetCursor _pitchingTargetCursor = null;

	[SerializeField]
	Animation _animation = null;

	[SerializeField]
	BSOCount _bsoCount = null;

	[SerializeField]
	ColorObject _shield = null;

	[SerializeField]
	private PlayerAvatarAnimation _playerPrefab = null;

	[SerializeField]
	private NpcAvatarAnimation _npcPrefab = null;

	[SerializeField]
	MiniGameWin _winTxt = null;

	#endregion

	#region Prop

	protected override MiniGameBackGround _bgAnimation {
		get {
			return _pitchingBackground;
		}
	}

	protected override MiniGameAvatar _avatarAnimation {
		get {
			return _pitchingAvatar;
		}
	}

	public override MiniGameAnimationController.ActionResultType actionResultType {
		get {
			return _pitchingTarget.resultType;
		}
	}

	/// <summary>
	/// Folds the target's detailed result into the cut-in grades: a ball or any hit counts as Miss,
	/// the two strike results become Excellent and Good, and anything else becomes None. For
	/// example, a HitCenter result makes GetScore use the Miss grade.
	/// </summary>
	public override MiniGameCutin.ResultType resultType {
		get {
			MiniGameCutin.ResultType resultType;

			switch ( _pitchingTarget.resultType ) {
				case MiniGameAnimationController.ActionResultType.Ball:
				case MiniGameAnimationController.ActionResultType.HitCenter:
				case MiniGameAnimationController.ActionResultType.MissHit:
					resultType = MiniGameCutin.ResultType.Miss;
					break;
				case MiniGameAnimationController.ActionResultType.StrikeExcellent:
					resultType = MiniGameCutin.ResultType.Excellent;
					break;
				case MiniGameAnimationController.ActionResultType.StrikeGood:
					resultType = MiniGameCutin.ResultType.Good;
					break;
				default:
					resultType = MiniGameCutin.ResultType.None;
					break;
			}

			return resultType;
		}
	}

	public bool isLeft{
		get{
			return _isLeft;
		}
		set{
			_isLeft = value;
		}
	}

	#endregion

	#region Variable
	/// <summary>
	/// Appended to batter clip names. Setup sets it to "Left" or "RightArm", and Reset and CoThrow
	/// build names such as SwingWait plus this suffix.
	/// </summary>
	private string _animationSuffix = string.Empty;
	private MiniGamePitchingDuelController _pitchingController;
	private MiniGamePitchingUIController _pitchingUiController;
	/// <summary>
	/// Throw types for the current minigame and difficulty. CoThrow indexes this list with the
	/// action count minus one.
	/// </summary>
	private List<ThrowType> _ballThrowTypes;
	private bool _isLeft;
	#endregion

	#region Method

	public override void Awake()
	{
		base.Awake();

		// The shield starts transparent and inactive. CoReady fades it in only for chance time,
		// and CoThrow fades it out again.
		_shield.alpha = 0f;
		_shield.gameObject.SetActive( false );
	}

	public override void Setup( MiniGameUIController uiController, MiniGameController controller, OnCompleteDelegate onSetupComplete )
	{
		base.Setup( uiController, controller, onSetupComplete );

		// These casts require the pitching-specific controllers; any other type throws
		// InvalidCastException here.
		_pitchingUiController = (MiniGamePitchingUIController)uiController;
		_pitchingController = (MiniGamePitchingDuelController)controller;

		MinigameType currentMiniGameType = _state.miniGame.miniGameType;
		int difficulty = _state.miniGame.difficulty;
		_ballThrowTypes = _state.miniGame.GetBallThrowTypes( currentMiniGameType, difficulty );

		// The target stays hidden until PlayTargetMove activates it.
		_pitchingTarget.gameObject.SetActive( false );
		_pitchingTarget.Setup( _ballThrowTypes );

		_pitchingBall.Setup();

		// The first throw type decides the layout: if its numeric value is 500 or more the left
		// variants are used, otherwise the right ones. An empty list also falls to the right side.
		// MiniGamePitchingDuelAvatar.Setup repeats the same test on the same data, so the catcher
		// and batter container match this choice.
		if( _ballThrowTypes.Count > 0 && (int)_ballThrowTypes[0] >= 500 ) {
			_isLeft = true;
			_animationSuffix = "Left";
		} else {
			_isLeft = false;
			_animationSuffix = "RightArm";
		}
		_pitchingAvatar.backgroundTransform = _pitchingBackground.whiteLineTransform;

		_pitchingBackground.SetWhiteLinePosition( _isLeft );
		_pitchingTarget.SetPosition( _isLeft );

		// Avatar setup runs after the suffix is chosen because its completion ends in Reset, which
		// plays batter clips whose names include _animationSuffix.
		_avatarAnimation.Setup( SetupComplete );

		SetBsoCount();
	}

	/// <summary>
	/// Copies the ball, strike and out counts into the counter. Duel events read them from the duel
	/// state; Raid and TeamBattle events cast the minigame state to their info type. For any other
	/// event type the counter is left unchanged.
	/// </summary>
	public void SetBsoCount()
	{
		MiniGamePitchingInfoEntity info = null;

		switch ( _state.miniGame.eventType ) {
			case EventType.Duel:
				DuelState state = DuelLogic.GetState();
				info = state.duelInfo;
				break;
			case EventType.Raid:
				info = (PracticeRaidInfo)_state.miniGame;
				break;
			case EventType.TeamBattle:
				info = (PracticeTeamBattleInfo)_state.miniGame;
				break;
		}

		if( info != null ) {
			_bsoCount.SetBallCount( info.ballCount );
			_bsoCount.SetStrikeCount( info.strikeCount );
			_bsoCount.SetOutCount( info.outCount );
		}
	}

	protected override void SetupComplete()
	{
		// Poses are reset before the base completion, so the avatars already stand in their wait
		// clips when setup is reported done.
		Reset();

		base.SetupComplete();
	}

	/// <summary>
	/// With chance time the sequence takes about 3.2 seconds (0.4 + 1.5 + 0.5 + 0.6 + 0.2). Without
	/// it, only the final 0.2-second wait runs after the pitcher enters its ready pose and the
	/// catcher resets.
	/// </summary>
	public IEnumerator CoReady( bool isChanceTime )
	{
		if( isChanceTime ) {
			_shield.gameObject.SetActive( true );
			_shield.ChangeAlpha( 1f, 0.3f );

			yield return new WaitForSeconds( 0.4f );

			_pitchingUiController.common.ShowChanceTime();

			yield return new WaitForSeconds( 1.5f );

			_pitchingUiController.common.HideChanceTime();

			_pitchingAvatar.PlaySpecialItemEffect();

			yield return new WaitForSeconds( 0.5f );

			_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.SkillUp );

			yield return new WaitForSeconds( 0.6f );

			_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.PitchingWait );
		}

		_pitchingUiController.HideBallStatus();
		_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.PitchingReadyUp );
		_pitchingAvatar.catcher.Reset();

		yield return new WaitForSeconds( 0.2f );
	}

	public void PlayTargetMove( bool isChanceTime )
	{
		_pitchingTarget.gameObject.SetActive( true );

		_pitchingTarget.Play( isChanceTime );
	}

	/// <summary>
	/// StopAllCoroutines halts every coroutine still running on this component, such as an earlier
	/// CoThrow, before the new one starts. Callers can yield on the returned Coroutine until the
	/// pitch sequence ends.
	/// </summary>
	public Coroutine Throw( bool isChanceTime, MiniGameCutin.ResultType resultType, ActionResultType actionResultType )
	{
		StopAllCoroutines();

		return StartCoroutine( CoThrow( isChanceTime, resultType, actionResultType ) );
	}

	private IEnumerator CoThrow( bool isChanceTime, MiniGameCutin.ResultType resultType, ActionResultType actionResultType )
	{
		// Stopping the target fixes its target type and strike course, which the catcher's mitt
		// move reads on the next line.
		_pitchingTarget.Stop( resultType );
		_pitchingAvatar.catcher.MoveMit( _pitchingTarget.targetType, _pitchingTarget.strikeCourse );

		// A Miss adds 0.2 seconds after the exclamation, so the pause before the pitch is 0.4
		// seconds instead of 0.2.
		if( resultType == MiniGameCutin.ResultType.Miss ) {
			_pitchingAvatar.ExclamationPlay();

			yield return new WaitForSeconds( 0.2f );
		}

		yield return new WaitForSeconds( 0.2f );

		// The charge effect first waits for the pitcher's current clip to finish, then shakes the
		// pitcher for one second.
		if( isChanceTime == true &&
			resultType != MiniGameCutin.ResultType.Miss ) {
			while( _pitchingAvatar.pitcher.isPlaying ) {
				yield return new WaitForEndOfFrame();
			}

			_pitchingAvatar.ShowChargeEffect();
			Singleton<SoundManager>.Instance.PlaySE( SeId.EventBatSpark );

			_pitchingAvatar.GetPitcherMotionObject().Setup();
			_pitchingAvatar.GetPitcherMotionObject().ShakeLoop( 20, 0.01f );

			yield return new WaitForSeconds( 1f );

			_pitchingAvatar.GetPitcherMotionObject().ShakeStop();
			_pitchingAvatar.HideChargeEffect();
		}

		_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingReady.ToString() + _animationSuffix );
		_pitchingAvatar.StopSpecialItemEffect();

		//投球前のリセット
		_pitchingTarget.Reset();

		// The mitt's "after" position becomes the ball's flight end point, and its "before"
		// position places the cursor. Both keep their own z, so only x and y follow the mitt.
		_pitchingAvatar.catcher.CatchBefore( actionResultType );
		Vector3 catcherPositionAfter = _pitchingAvatar.catcher.GetCatchBeforeMitPosition( true );
		Vector3 catcherPositionBefore = _pitchingAvatar.catcher.GetCatchBeforeMitPosition( false );
		Vector3 pitchingBallPosition = new Vector3(
			catcherPositionAfter.x,
			catcherPositionAfter.y,
			_pitchingBall.transform.position.z
		);
		_pitchingTargetCursor.transform.position = new Vector3(
			catcherPositionBefore.x,
			catcherPositionBefore.y,
			_pitchingTargetCursor.transform.position.z
		);

		switch( resultType ) {
			case MiniGameCutin.ResultType.Excellent:
				_pitchingUiController.common.ShowThunder();
				break;
		}

		MiniGameState state = MiniGameHelper.GetMiniGameState();

		_pitchingTargetCursor.Show();
		_pitchingBall.Show( isChanceTime, resultType );
		// The ball's scale and local offset are set afresh on every throw, before the tween moves
		// it.
		_pitchingBall.ballScale.localScale = new Vector3(
			0.4f,
			0.4f,
			1f
		);
		_pitchingBall.ballScale.localPosition = new Vector3(
			235,
			0,
			0
		);

		// actionCount is one-based: with 3 throw types, counts 1 to 3 pick entries 0 to 2. Any
		// other count, including 0, keeps FastBall1, reports the mismatch and logs it instead of
		// throwing.
		var throwType = ThrowType.FastBall1;
		if( 0 < state.miniGame.actionCount && state.miniGame.actionCount <= _ballThrowTypes.Count ) {
			throwType = _ballThrowTypes[state.miniGame.actionCount - 1];
		} else {
			var userId = MyUserData.Instance.id;
			var message = string.Format("MinigamePichingDuel BallThrowTypes ArgumentOutOfRange -> actionCount: {0} _ballThrowTypes: {1}", state.miniGame.actionCount, _ballThrowTypes.Count);
			ErrorServiceGenerated.New().Report("game_logic", null, message, null, "MiniGamePitchingDuelAnimationController.CoThrow()", userId, () => { }, (metadata) => { });
			UnityEngine.Debug.LogError(message);
		}

		// The clip name is built from the throw type. For example, ForkBall2 plays
		// "MiniGamePitchingDuelForkBall2Animation", and a name containing ScrewBall is rewritten
		// to CurveBall first.
		_animation.Play( "MiniGamePitchingDuel" + AdjustTypeName( throwType.ToString() ) + "Animation" );

		_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.PitchingReadyDown );

		// The pitcher's ready-down clip must finish before the release pose, the line effect and
		// the ball tween start.
		while( _pitchingAvatar.pitcher.isPlaying ) {
			yield return null;
		}

		_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.PitchingSummary );
		_pitchingAvatar.Reset();

		_line.Play( 0.6f );

		float ballThrowTime;

		// SlowBall1 takes 0.4 seconds to reach the mitt; every other type takes 0.25.
		if( throwType == ThrowType.SlowBall1 ) {
			ballThrowTime = 0.4f;
		} else {
			ballThrowTime = 0.25f;
		}

		Tweener tweener = HOTween.To(
			_pitchingBall.ballScale,
			ballThrowTime,
			new TweenParms()
			.Prop( "position", pitchingBallPosition )
			.Ease( EaseType.Linear )
		);

		// Both the throw clip and the ball tween must finish before the ball is hidden and the
		// result is shown.
		while( _animation.isPlaying ) {
			yield return new WaitForEndOfFrame();
		}

		while( !tweener.isComplete ) {
			yield return new WaitForEndOfFrame();
		}

		_pitchingBall.Hide();
		_pitchingTargetCursor.Hide();

		_pitchingUiController.ShowBallStatus(_pitchingTarget.targetType);
		// Camera shake strength follows the result: 60 for an excellent strike and 20 for a ball,
		// a good strike or a hit. Any other result gets no shake and no onomatopoeia.
		switch( actionResultType ) {
			case MiniGameAnimationController.ActionResultType.Ball:
				_pitchingUiController.ShowOnomatopeBall();
				_pitchingController.ShakeCamera( 20 );
				break;
			case MiniGameAnimationController.ActionResultType.StrikeExcellent:
				_pitchingUiController.ShowOnomatopeStrike();
				_pitchingController.ShakeCamera( 60 );
				break;
			case MiniGameAnimationController.ActionResultType.StrikeGood:
				_pitchingController.ShakeCamera( 20 );
				break;
			case MiniGameAnimationController.ActionResultType.HitCenter:
			case MiniGameAnimationController.ActionResultType.MissHit:
				_pitchingUiController.ShowOnomatopeHit();
				_pitchingController.ShakeCamera( 20 );
				break;
		}

		// Batter reaction: a hit swings and replays the ball with the hit clip. A fork ball that
		// was not called a ball also swings. Other non-ball pitches swing half the time, since
		// Random.Range with int bounds returns 0 or 1. Everything else holds the ready pose.
		if( actionResultType == MiniGameAnimationController.ActionResultType.HitCenter ||
			actionResultType == MiniGameAnimationController.ActionResultType.MissHit ) {
			if( _isLeft ) {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() + "Left" );
			} else {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() );
			}
			_pitchingAvatar.ShowAirBurstEffect();
			_pitchingBall.Show( isChanceTime, resultType );
			if( _isLeft ) {
				_animation.Play( "MiniGamePitchingDuelLeftHitAnimation" ); 
			} else {
				_animation.Play( "MiniGamePitchingDuelHitAnimation" );
			}

			yield return new WaitForSeconds( 0.2f );
		} else if(
			actionResultType != MiniGameAnimationController.ActionResultType.Ball &&
			( throwType == ThrowType.ForkBall1 ||
			throwType == ThrowType.ForkBall2 )
		) {
			if( _isLeft ) {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() + "Left" );
			} else {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() );
			}
		} else if( actionResultType != MiniGameAnimationController.ActionResultType.Ball && Random.Range( 0, 2 ) == 0 ) {
			if( _isLeft ) {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() + "Left" );
			} else {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingAfter.ToString() );
			}
		} else {
			// The ready clip plays for two frames and is then stopped, leaving the batter frozen
			// in that pose until Reset calls Resume.
			if( _isLeft ) {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingReady.ToString() + "AngryLeft" );
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				_pitchingAvatar.batter.Stop();
			} else {
				_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingReady.ToString(), BaseAvatarAnimation.Direction.FrontLeft );
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				_pitchingAvatar.batter.Stop();
			}
		}

		_pitchingAvatar.catcher.CatchAfter( resultType, actionResultType, isChanceTime );

		// In chance time the shield fades over 0.3 seconds and is deactivated in the fade
		// callback. The wait matches the fade length.
		if( isChanceTime == true ) {
			_shield.ChangeAlpha( 0f, 0.3f, () => {
				_shield.gameObject.SetActive( false );
			} );

			yield return new WaitForSeconds( 0.3f );
		}

		yield return new WaitForSeconds( 0.5f );

		_pitchingBall.Hide();
	}

	/// <summary>
	/// Combines the target's score rate with the grade from resultType, so it should be read after
	/// the pitch's target has stopped.
	/// </summary>
	public override int GetScore()
	{
		return CalculateDamage( _pitchingTarget.GetScoreRate(), resultType );
	}

	/// <summary>
	/// Uses the same rate as GetScore but always grades the pitch as Excellent.
	/// </summary>
	public override int GetExcellentScore()
	{
		return CalculateDamage( _pitchingTarget.GetScoreRate(), MiniGameCutin.ResultType.Excellent );
	}

	/// <summary>
	/// Resume undoes any batter Stop left by CoThrow before the wait clips play again.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		_pitchingAvatar.catcher.Reset();
		_pitchingAvatar.batter.Resume();
		_pitchingAvatar.pitcher.Play( PlayerAvatarAnimation.AnimationName.PitchingWait, BaseAvatarAnimation.Direction.BackLeft );
		_pitchingAvatar.batter.Play( PlayerAvatarAnimation.AnimationName.SwingWait.ToString() + _animationSuffix, BaseAvatarAnimation.Direction.FrontRight );
	}

	/// <summary>
	/// Waits for the avatar's win clip, then the background's, and only then shows the win text.
	/// </summary>
	public override IEnumerator CoShowWin( bool isBoss = false )
	{
		_avatarAnimation.ShowWin();
		_bgAnimation.ShowWin();

		while( _avatarAnimation.isPlaying ) {
			yield return new WaitForEndOfFrame();
		}

		while( _bgAnimation.isPlaying ) {
			yield return new WaitForEndOfFrame();
		}

		_winTxt.Show( isBoss );
	}


	// 1ファイル2クラスになってしまう為、enum名から移動先のprefabのネームに変換する
	private string AdjustTypeName( string typeName ){
		return typeName.Replace( "ScrewBall", "CurveBall" ).Replace("SliderBall", "ShuutoBall" );
	}

	#endregion
}
