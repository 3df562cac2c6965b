/*
 * Picks one clip name at random from _animationNames and replays it forever at normal speed.
 * Before each cycle it resets the crowd depth captured in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobCharaRandomRouteController : MobCharaControllerBase
{
	[SerializeField]
	private string[] _animationNames;

	[SerializeField]
	private MobCrowdAvatarAnimation _mobAvatar;				//キャラの階層

	private int _depth;
	
	private void Awake()
	{
		// 初期デプスを保持
		if ( _mobAvatar != null )
		{
			_depth = _mobAvatar.depth;
		}
	}
	
	private void Start()
	{
		if ( isAutoPlay ) StartAnimationPlay();
	}

	public override void StartAnimationPlay()
	{
		int randomAnimationIndex = Random.Range( 0 , _animationNames.Length );
		string route = _animationNames[ randomAnimationIndex ];

		AnimationPlay( route );
	}

	private void AnimationPlay( string route )
	{
		//アニメ再生開始する前にデプス設定
		if ( _mobAvatar != null )
		{
			_mobAvatar.depth = _depth;
		}
		
		GetComponent<Animation>().Play( route );
		StartCoroutine( CoRouteAnimation( route ) );
	}
	
	private IEnumerator CoRouteAnimation( string route)
	{
		// Each cycle waits 0.1 s, plays the clip, checks every frame until it ends, and waits
		// another 0.1 s. AnimationPlay then starts the next cycle with a new coroutine.
		yield return new WaitForSeconds(0.1f);

		Animation animation = gameObject.GetComponent<Animation>();
		animation.Play( route );

		while( animation.isPlaying )
		{
			yield return 0;
		}

		yield return new WaitForSeconds(0.1f);
		AnimationPlay( route );
	}
}
