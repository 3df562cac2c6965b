/*
 * Moves the avatars at indexes 3, 2 and 1 off their seats and out of view; index 0 is not touched
 * here. Setup stores the avatar list and the list of container objects, which are matched by
 * index; the players argument is not kept. Play resets isComplete and starts CoPlay. CoPlay first
 * makes each avatar jump down, tweening its container to (0, -90) over 0.4 s with a random 0.08 to
 * 0.15 s gap between avatars. It then runs each one to (750, -90) over 0.45 s, 0.05 s apart, and
 * sets isComplete 0.1 s after the last run starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


using Obtero.Models.Data;
using Obtero.Common;
using static Obtero.Const;


using Holoville.HOTween;

public class LockerRoomBenchCharaAnimation : MonoBehaviour {

	/// <summary>
	/// Set false by Play and true at the end of CoPlay, so a caller can poll it to wait for the
	/// sequence.
	/// </summary>
	public bool isComplete = false;

	List <GameAdditionalEffectMember>	_avatarContainers;
	List <GameObject>					_avatarContainerPosition;

	public void Setup( List<GameAdditionalEffectMember> avatars, List<PlayerAvatarAnimation> players, List<GameObject> avatarContainerPositions ) {
		_avatarContainers = avatars;
		_avatarContainerPosition = avatarContainerPositions;
	}

	public void Play() {
		isComplete = false;

		StartCoroutine( CoPlay() );
	}

	public IEnumerator CoPlay() {
		// Indexes at or beyond the avatar count are skipped. With three avatars, for example, only
		// indexes 2 and 1 move. The positions list needs an entry for every index that is used.
		for ( int i = 3; i >= 1; i-- ) {
			if ( i < _avatarContainers.Count ) {
				_avatarContainers[ i ].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
				_avatarContainers[ i ].playerAvatar.Play( PlayerAvatarAnimation.AnimationName.JumpSeat );
				HOTween.To( _avatarContainerPosition[ i ].transform , 0.4f , new TweenParms().Prop("localPosition", new Vector3(    0f,  -90f, 0) ).Ease(EaseType.EaseInOutSine)  );

				yield return new WaitForSeconds( UnityEngine.Random.Range( 0.08f, 0.15f ) );
			}
		}

		// The second pass starts only after every jump has been started, so the runs follow the
		// same order, 3 down to 1.
		for ( int i = 3; i >= 1; i-- ) {
			if ( i < _avatarContainers.Count ) {
				_avatarContainers[ i ].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
				_avatarContainers[ i ].playerAvatar.Play( PlayerAvatarAnimation.AnimationName.Run );
				HOTween.To( _avatarContainerPosition[ i ].transform , 0.45f , new TweenParms().Prop("localPosition", new Vector3(  750f,  -90f, 0) ).Ease(EaseType.EaseInOutSine)  );

				yield return new WaitForSeconds( 0.05f );
			}
		}

		// A short pause after the last run starts before the sequence counts as complete.
		yield return new WaitForSeconds( 0.1f );
		isComplete = true;
	}


}
