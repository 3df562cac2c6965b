/*
 * Sends the avatars at index 4 and above, and then index 0, running off to the right; indexes 1 to
 * 3 are the ones LockerRoomBenchCharaAnimation moves. Setup stores the avatars, players and
 * container lists, which are matched by index. Play resets isComplete and starts CoPlay. CoPlay
 * walks from the last player index down to 4, skipping indexes the avatar list does not reach.
 * Each avatar faces front-right, plays Run and has its container tweened to (750, 0) over 0.45 s,
 * 0.03 s apart. Index 0 then gets the same treatment, and isComplete is set at once.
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


[Serializable]
public class LockerRoomCharaAnimation : MonoBehaviour {

	public bool isComplete = false;

	List <GameAdditionalEffectMember>	_avatarContainers;
	List <PlayerAvatarAnimation>		_players;
	List <GameObject>					_avatarContainerPosition;

	public void Setup( List<GameAdditionalEffectMember> avatars, List<PlayerAvatarAnimation> players, List<GameObject> avatarContainerPositions ) {
		_avatarContainers = avatars;
		_players = players;
		_avatarContainerPosition = avatarContainerPositions;
	}

	public void Play() {
		isComplete = false;

		StartCoroutine( CoPlay() );
	}

	public IEnumerator CoPlay() {
		// The loop bound comes from _players, but each index is also checked against
		// _avatarContainers. For example, 7 players and 6 avatars move indexes 5 and 4 only.
		for ( int i = _players.Count - 1; i >= 4; i-- ) {
			if ( i < _avatarContainers.Count ) {

				_avatarContainers[ i ].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
				_avatarContainers[ i ].playerAvatar.Play( PlayerAvatarAnimation.AnimationName.Run );
				HOTween.To( _avatarContainerPosition[ i ].transform , 0.45f , new TweenParms().Prop("localPosition", new Vector3(  750f,   0f, 0) ).Ease(EaseType.EaseInOutSine)  );

				yield return new WaitForSeconds( 0.03f );
			}
		}


		// Index 0 is used without a count check, so the avatar and position lists must not be
		// empty.
		_avatarContainers[ 0 ].playerAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		_avatarContainers[ 0 ].playerAvatar.Play( PlayerAvatarAnimation.AnimationName.Run );
		HOTween.To( _avatarContainerPosition[ 0 ].transform , 0.45f , new TweenParms().Prop("localPosition", new Vector3(  750f,   0f, 0) ).Ease(EaseType.EaseInOutSine)  );

		// Set right after the last tween starts, without waiting for it to finish.
		isComplete = true;
	}


}
