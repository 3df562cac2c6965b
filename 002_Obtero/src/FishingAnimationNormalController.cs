/*
 * Plays the normal (non-boss) fishing presentation and its result as coroutines. Each step starts
 * an animation with a callback that clears a local flag, then polls that flag once per frame.
 * CoFishing plays the catch and, when the catch has a challenge, a chance-time sequence that ends
 * on a button tap or on the typo timeout. It saves the outcome to the shared fishing state and
 * then calls FishingAnimationComplete. CoShowResult shows the result window and runs the base
 * result, may run CoEncountBoss, and always ends with CompleteFishing.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishingAnimationNormalController : FishingAnimationController {

	/// <summary>
	/// Active only during the roughly 1.7 second splash in the successful boss encounter.
	/// </summary>
	[SerializeField]
	private Onomatope _onomatope;

	protected override IEnumerator CoFishing() {
		
		var state = FishingLogic.GetState();
		var userFishing = state.userFishing;
		var isFishing = true;
		// The first callback sets the background for the fish rank, and for ranks A and B it also
		// clears the footer, teammates and stage fish. The second callback ends the wait loop
		// below.
		_fishingController.fishingPlayerAvatar.Fish( userFishing, ()=>{
			_fishingController.background.Change( userFishing.fishData.rank );
			switch( userFishing.fishData.rank ) {
				case FishLargeData.Rank.A:
				case FishLargeData.Rank.B:
					_fishingController.footer.Hide();
					_fishingController.fishingTeammateAvatarController.Hide();
					_fishingController.StageFishHide();
					break;
				default:
					break;
			}
		}, ()=>{
			isFishing = false;
		});
		while( isFishing ) {
			yield return null;
		}


		if( userFishing.hasChallenge ) {

			var chanceAmuletAmount = state.GetChanceAmuletAmount();

			// The amulet animation starts from the footer's chance ball viewer only while the
			// footer is showing; otherwise the start position is null.
			if( state.IsAmuletEnabled ) {

				_fishingController.footer.HideChanceAmulet( true );

				var isPlayingChanceAmulet = true;
				_fishingController.chanceAmuletAnimation.Play( 
					amount: chanceAmuletAmount,
					isBoss: false,
					startPosition: ( _fishingController.footer.isShowing ? _fishingController.footer.chanceBallViewerTransform : null ), 
					onComplete: ()=>{
						isPlayingChanceAmulet = false;
                    } );

				while( isPlayingChanceAmulet ) {
					yield return null;
				}

			}

			// This UI is cleared whether or not the amulet played.
			_fishingController.footer.Hide();
			_fishingController.fishingTeammateAvatarController.Hide();
			_fishingController.StageFishHide();
			_fishingController.fishingPlayerAvatar.ChanceTime( null );

			// Chance time always uses the rank S background under the cover, whatever the rank of
			// the fish.
			_fishingController.background.Change( FishLargeData.Rank.S );
			_fishingController.background.CoverShow();
			// The waits add up to 0.2 + 0.7 + 1.3 + 0.2 + 0.2 = 2.6 seconds from showing the cover
			// to starting the camera shake.
			yield return new WaitForSeconds( 0.2f );

			_fishingController.waterWall.gameObject.SetActive( true );
			_fishingController.waterWall.Play();

			yield return new WaitForSeconds( 0.7f );

			_fishingController.typo.Show( FishingTypo.Typo.ChanceTime, null );
			yield return new WaitForSeconds( 1.3f );
			_fishingController.typo.Hide();
			yield return new WaitForSeconds( 0.2f );
			_fishingController.fishingPlayerAvatar.ChanceTimeWait( null );
			yield return new WaitForSeconds( 0.2f );
			// The shake keeps looping until ShakeStop runs after the tap or the timeout.
			Singleton<CameraManager>.Instance.ShakeLoop( 20.0f );

			// The loop below ends on whichever comes first: the ButtonTap typo callback, which
			// acts as the timeout, or a tap on the chance time button.
			var isTimeout = false;
			_fishingController.typo.Show( FishingTypo.Typo.ButtonTap, () => {
				isTimeout = true;
			} );

			var isTappedChanceTimeButton = false;
			_fishingController.chanceTimeButton.Show( ()=>{
				isTappedChanceTimeButton = true;
			} );

			while( isTappedChanceTimeButton == false && isTimeout == false ) {
				yield return null;
			}

			Singleton<CameraManager>.Instance.ShakeStop();

			_fishingController.chanceTimeButton.Hide();
			_fishingController.typo.Reset();

			// False here means the wait timed out. Both branches set actionCount to 1 before
			// SaveResumeData.
			state.isTapDecideButton = isTappedChanceTimeButton;
			state.fishingInfo.actionCount = 1;
			state.SaveResumeData();

			// Success needs a tap or an enabled amulet, plus a non-null challengeUserFishing. With
			// the amulet enabled, even a timeout succeeds. A tap with a null challengeUserFishing
			// plays the fail animation and replays the water wall.
			if( ( isTappedChanceTimeButton || state.IsAmuletEnabled ) && userFishing.challengeUserFishing != null ) {

				_fishingController.fishingPlayerAvatar.ChanceTimeSuccses( () => {
					_fishingController.background.CoverHide();
				} );

			} else {

				_fishingController.fishingPlayerAvatar.ChanceTimeFail( () => {
					_fishingController.background.CoverHide();
					_fishingController.waterWall.gameObject.SetActive( true );
					_fishingController.waterWall.Play();
				} );

			}

			// This is a fixed wait; it does not wait for the success or fail callback.
			yield return new WaitForSeconds( 1.5f );


		} else {
			state.fishingInfo.actionCount = 1;
			state.SaveResumeData();

		}

		// Reached on both the challenge and the plain path.
		FishingAnimationComplete();
	}


	protected override IEnumerator CoShowResult() {
		var state = FishingLogic.GetState();
		// The first callback fires on the result window's button click and the second on its
		// close; the BP copies are made between the two.
		var isWaitButtonClick = true;
		var isWaitResultClose = true;
		FishingResultWindow.Open( () => {
			isWaitButtonClick = false;
		}, () => {
			isWaitResultClose = false;
		} );

		while( isWaitButtonClick ) {
			yield return 0;
		}

		// When the result scene is not found, no BP copies are made and the original number stays
		// visible.
		var resultScene = Singleton<SceneManager>.Instance.GetActiveScene<FishingResultWindow>();
		if( resultScene != null ) {
			// Three copies of bpNumberObject are parented to _bpEffectRoot, given unit scale and
			// placed at the original's world position.
			_gotBpObjectForPlayer = Instantiate( resultScene.bpNumberObject );
			_gotBpObjectForTeam = Instantiate( resultScene.bpNumberObject );
			_gotBpObjectForFever = Instantiate( resultScene.bpNumberObject );
			_gotBpObjectForPlayer.transform.parent = _gotBpObjectForTeam.transform.parent = _gotBpObjectForFever.transform.parent = _bpEffectRoot;
			_gotBpObjectForPlayer.transform.localScale = _gotBpObjectForTeam.transform.localScale = _gotBpObjectForFever.transform.localScale = Vector3.one;
			_gotBpObjectForPlayer.transform.position = _gotBpObjectForTeam.transform.position = _gotBpObjectForFever.transform.position = resultScene.bpNumberObject.transform.position;
			// The original number is hidden only after the end of this frame.
			yield return new WaitForEndOfFrame();
			resultScene.SetActiveBpNumber( false );
		}

		while( isWaitResultClose ) {
			yield return 0;
		}

		yield return StartCoroutine( base.CoShowResult() );

		// A raid that is non-null and unexpired leads to the full boss entry. uiMode stays
		// Changing during the entry and becomes Boss afterwards.
		if( state.userFishingRaid != null && state.userFishingRaid.IsExpired() == false ) {
			_fishingController.uiMode = FishingController.UIMode.Changing;
			yield return StartCoroutine( CoEncountBoss( true ) );
			_fishingController.uiMode = FishingController.UIMode.Boss;

			var explanation = TutorialManager.Explanation.FishingBoss;
			// The boss explanation is marked read before it opens, so it appears once per event
			// id.
			var hasReadExplanation = Singleton<TutorialManager>.Instance.HasReadExplanation( state.eventId.Value, explanation );
			if( hasReadExplanation == false ) {
				Singleton<TutorialManager>.Instance.ReadExplanation( state.eventId.Value, explanation );
				bool isReadingExplanation = true;
				ExplanationBoardScene.Open( new ExplanationBoardScene.SceneParam( explanation, () => {
					isReadingExplanation = false;
				}, 0.1f ) );
				while( isReadingExplanation ) {
					yield return null;
				}
			}

		} else if( state.encountRaidOdds > Random.Range( 0f, 100f ) ) {
			// For example, with encountRaidOdds of 25 and a roll of 10.3, the check 25 > 10.3
			// passes and the unnoticed encounter plays. With odds of 0 it never plays, because the
			// roll is never below 0.
			yield return StartCoroutine( CoEncountBoss( false ) );
		}

		// Every path through this method ends here.
		CompleteFishing();
	}


	/// <summary>
	/// With isSuccess true, the boss lands and boss fishing is set up; with false, only the shadow
	/// shows and then hides.
	/// </summary>
	private IEnumerator CoEncountBoss( bool isSuccess ) {
		
		Singleton<SoundManager>.Instance.StopBGM();
		_fishingController.StageFishHide();


		_fishingController.fishingPlayerAvatar.Reset();
		_fishingController.fishingPlayerAvatar.ExplanationShow();


		yield return new WaitForSeconds( 0.5f );


		_fishingController.fishingPlayerAvatar.ExplanationHide();
		_fishingController.header.Hide();
		_fishingController.footer.Hide();
		_fishingController.StageFishHide();

		var isWaiting = true;
		// This and the later waits poll at the end of each frame until the callback clears
		// isWaiting.
		_fishingController.bossAnimation.ShadowShow( ()=>{
			isWaiting = false;
		} );
		while( isWaiting ) {
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds( 0.3f );

		if( isSuccess ) {
			_onomatope.gameObject.SetActive(true);

			Singleton<CameraManager>.Instance.ShakeLoop( 30.0f );
			_fishingController.bossAnimation.Sprash();
			yield return new WaitForSeconds( 1.7f );

			_onomatope.gameObject.SetActive(false);

			Singleton<CameraManager>.Instance.ShakeStop();

			yield return new WaitForSeconds( 0.3f );

			Singleton<CameraManager>.Instance.Shake(60.0f);
			yield return new WaitForSeconds( 0.1f );

			// The tweens run unawaited; only the boss Bounce and Fall callbacks are waited on. The
			// container moves down to -1800 while the boss bounces, and SetupBossFishing runs
			// before it returns to zero.
			HOTween.To( _fishingController.container.transform, 0.3f, new TweenParms().Prop( "localPosition", new Vector3( 0,-1800,0 ) ).Ease( EaseType.EaseOutCubic ) );
			isWaiting = true;
			_fishingController.bossAnimation.gameObject.SetActive( true );
			_fishingController.bossAnimation.Bounce( () => {
				isWaiting = false;
			} );
			while( isWaiting ) {
				yield return new WaitForEndOfFrame();
			}

			_fishingController.SetupBossFishing();
			HOTween.To( _fishingController.container.transform, 0.5f, new TweenParms().Prop( "localPosition", Vector3.zero ).Ease( EaseType.EaseInCubic ) );
			isWaiting = true;
			_fishingController.bossAnimation.Fall( () => {
				isWaiting = false;
			} );
			while( isWaiting ) {
				yield return new WaitForEndOfFrame();
			}

			Singleton<CameraManager>.Instance.Shake(60.0f);

			isWaiting = true;
			// The water wall and the BossEncount typo follow only after the avatar's StartBoss
			// callback.
			_fishingController.fishingPlayerAvatar.StartBoss( () => {
				isWaiting = false;
			} );
			while( isWaiting ) {
				yield return new WaitForEndOfFrame();
			}


			_fishingController.waterWall.gameObject.SetActive( true );
			_fishingController.waterWall.Play();

			isWaiting = true;
			_fishingController.typo.Show( FishingTypo.Typo.BossEncount, ()=>{
				isWaiting = false;
			} );
			while( isWaiting ) {
				yield return new WaitForEndOfFrame();
			}

		} else {

			// ボスに気づかなかった
			_fishingController.bossAnimation.ShadowHide();
			yield return new WaitForSeconds( 1.0f );
			_fishingController.fishingPlayerAvatar.SilentShow();
			yield return new WaitForSeconds( 1.0f );
			_fishingController.fishingPlayerAvatar.SilentHide();
			yield return new WaitForSeconds( 0.5f );
		}

		// Both branches restore the header and footer that were hidden at the start of the
		// encounter.
		_fishingController.header.Show( true, false );
		_fishingController.footer.Show( true, false );

	}


}
