/*
 * Shows a love-point-up card with a pooled avatar. Setup takes an avatar from the pool once and
 * poses it. Show sets the rate number and returns the CoShow coroutine, which plays the card
 * animation, returns the avatar to the pool and deactivates the card.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Common;

public class CyclingLPupCard : MonoBehaviour
{
	[SerializeField] private NumberImage _numberImage;
	[SerializeField] private UIWidget _cutieContainer;
	[SerializeField] private Animation _animtion;
	[SerializeField] private CyclingCutieSchoolSwitch _schoolSwitch;

	private CutieAvatarAnimation _cutie;

	public void Setup( CutieAvatarAnimationData data )
	{
		// An avatar is taken only when none is held and the pool has one; without one, Setup ends
		// early and Show still plays the card without an avatar.
		if ( _cutie == null && PoolingManager.Instance.IsPooling<CutieAvatarAnimation>() )
		{
			_cutie = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();
			_cutie.transform.parent = _cutieContainer.transform;
			_cutie.transform.localPosition = Vector3.zero;
			_cutie.transform.localScale = Vector3.one;
			_cutie.renderQueueAdjuster.targetWidget = _cutieContainer;
		}

		if ( _cutie == null ) return;

		_cutie.Play( CutieAvatarAnimation.AnimationName.CyclingTalkStay );
		_cutie.SetUp( data );
		_schoolSwitch.UpdateCutieSchool( _cutie, MasterDataManager.GetCutie( data.cutieId ) );
	}

	public Coroutine Show(int rate)
	{
		SoundManager.Instance.PlaySE( SeId.HeartRainbow );
		_numberImage.SetNumber( (long)rate );

		return StartCoroutine( CoShow() );
	}

	private IEnumerator CoShow()
	{
		//数字は勝手にアニメ再生される
		_animtion.Play();
		if ( _cutie != null ) _cutie.Play( CutieAvatarAnimation.AnimationName.CyclingLaveup );
		while( _animtion.isPlaying )
		{
			yield return null;
		}

		if ( _cutie != null )
		{
			_cutie.Release();
			PoolingManager.Instance.ReleasePoolingObject( _cutie );
			// Clearing the field lets the next Setup take a fresh avatar from the pool.
			_cutie = null;
		}

		// Deactivation comes last because it also stops this coroutine.
		gameObject.SetActive( false );
	}
}
