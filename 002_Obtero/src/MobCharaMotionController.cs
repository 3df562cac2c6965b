/*
 * Loops one randomly chosen clip forever. The clip starts at a random time, and each cycle replays
 * it at a newly randomized speed after restoring the crowd depth captured in Awake.
 */
using UnityEngine;
using System.Collections;

public class MobCharaMotionController : MobCharaControllerBase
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
		// _animationNames must not be empty. The int Range excludes its upper bound, so the index
		// runs from 0 to Length-1 and the start time from 0 to 14 seconds.
		int randomAnimationIndex = Random.Range( 0 , _animationNames.Length );
		string route = _animationNames[ randomAnimationIndex ];
		
		int randomFrame = Random.Range( 0, 15 );
		GetComponent<Animation>()[ route ].time = randomFrame;
		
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
		yield return new WaitForSeconds(0.1f);
		
		// The float Range includes both ends, so each cycle runs at 90% to 110% speed.
		float randomSpeed = Random.Range( 0.9f , 1.1f );
		Animation animation = gameObject.GetComponent<Animation>();

		animation[ route ].speed = randomSpeed;
		animation.Play( route );

		while( animation.isPlaying )
		{
			yield return 0;
		}

		yield return new WaitForSeconds(0.1f);
		AnimationPlay( route );
	}
}
