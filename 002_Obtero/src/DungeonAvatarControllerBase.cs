/*
 * Drives a pooled avatar animation for a dungeon character. Subclasses call UpdatePlayerAvatarData
 * to fetch and set up the animation object, then trigger named poses such as Stand, Attack or Die.
 * Attack and Yell run as coroutines that stop any earlier one and switch to a waiting pose when
 * they finish, unless another action has reset the shared state in the meantime. Release returns
 * the animation object to the pool unless a scene change is in progress.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Obtero.Models.Data;

public abstract class DungeonAvatarControllerBase : Beltelio.Scene.BaseScript
{
	[SerializeField]
	protected UIWidget	_depthTarget;

	[Header("Debug")]
	[SerializeField]
	PlayerAvatarAnimation.AnimationName			_anim;
	[SerializeField]
	Animation									_extraAnimation;
	[SerializeField]
	private float								_animationDelay;

	private enum AvatarState
	{
		Common,
		Attack,
		Yell,
	}

	/// <summary>
	/// Marks which timed coroutine owns the pose. Every other pose method sets Common, so a pending
	/// coroutine won't overwrite that pose when its wait ends.
	/// </summary>
	private	AvatarState							_avatarState = AvatarState.Common;

	public int avatarDepth
	{
		get
		{
			return _depthTarget.depth;
		}
		set
		{
			_depthTarget.depth = value;
		}
	}

	private Coroutine							_animCoroutine = null;

	protected PlayerAvatarAnimation				_avatarAnimation;
	protected bool								_isAvatarInit = false;

	protected void UpdatePlayerAvatarData(PlayerAvatarAnimationData animData)
	{
		if ( _avatarAnimation == null )
		{
			// Taken from the pool only once and then reused; later calls re-run SetUp only when
			// the data differs.
			_avatarAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_avatarAnimation.transform.parent = transform;
			_avatarAnimation.transform.localScale = Vector3.one;
			_avatarAnimation.transform.localPosition = Vector3.zero;
		}

		if ( _avatarAnimation.data == null || !_avatarAnimation.data.Equals( animData ) )
		{
			_avatarAnimation.SetUp( animData );
		}
	}

	public virtual void Release()
	{
		// Skipped while a scene change is in progress, so the avatar is not returned to the pool
		// at that time.
		if ( Singleton<SceneManager>.Instance.isChanging == false )
		{
			if ( _avatarAnimation != null )
			{
				_avatarAnimation.Release();
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>( _avatarAnimation );
			}
		}
	}

	public void Attack()
	{
		if ( _animCoroutine != null )
		{
			// Stopping the previous coroutine keeps an earlier Attack or Yell from switching the
			// pose back after this one starts.
			StopCoroutine( _animCoroutine );
		}
		_animCoroutine = StartCoroutine( CoAttack() );
	}

	IEnumerator CoAttack()
	{
		_avatarState = AvatarState.Attack;
		PlayAnimation (PlayerAvatarAnimation.AnimationName.DungeonSwingWait);
		// Waiting until the end of the frame lets the wait pose be set before the swing replaces
		// it.
		yield return new WaitForEndOfFrame();
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonSwing);
		yield return new WaitForSeconds(0.8f);

		// If GetDamage runs 0.5 s into the 0.8 s swing, the state is already Common, so the damage
		// pose stays.
		if ( _avatarState == AvatarState.Attack )
		{
			BattleReady();
		}
	}

	public virtual void Victory()
	{
		_avatarState = AvatarState.Common;

	}

	public virtual void Run()
	{
		_avatarState = AvatarState.Common;
	}

	public void BattleReady()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonSwingWait, true);
	}

	public void Die()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.Exhausted, true);
	}

	public void GetDamage()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonDamage , false);
	}

	public void Stand()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation (PlayerAvatarAnimation.AnimationName.Stand, true);
	}

	public void Cheer()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonCheer, true);
	}

	public void YellReady()
	{
		_avatarState = AvatarState.Common;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonStayYell, true);
	}

	public void Yell()
	{
		if (_animCoroutine != null)
		{
			StopCoroutine(_animCoroutine);
		}
		_animCoroutine = StartCoroutine(CoYell());
	}

	IEnumerator CoYell()
	{
		_avatarState = AvatarState.Yell;
		PlayAnimation(PlayerAvatarAnimation.AnimationName.DungeonYell , false);
		yield return new WaitForSeconds(1.5f);

		if (_avatarState == AvatarState.Yell )
		{
			YellReady();
		}
	}

	/// <summary>
	/// Editor test hook: plays the inspector-chosen _anim, then the extra effect animation after
	/// _animationDelay seconds.
	/// </summary>
	[ContextMenu("Play Animation")]
	public void PlayAnimation()
	{
		if ( _avatarAnimation != null ) 
		{
			_avatarAnimation.Play( _anim );
			StartCoroutine( PlayEffectAnimation() );
		}
		else
		{
			Debug.LogError("Avatar animation data is null", gameObject);
		}
	}

	public void PlayAnimation(PlayerAvatarAnimation.AnimationName animation, bool isLoop = false )
	{
		if ( _avatarAnimation != null ) 
		{
			_avatarAnimation.Play( animation );
		}
		else
		{
			Debug.LogError("Avatar animation data is null", gameObject);
		}
	}

	IEnumerator PlayEffectAnimation()
	{
		yield return new WaitForSeconds( _animationDelay );

		if ( _extraAnimation != null && _extraAnimation.clip != null )
		{
			_extraAnimation.Play();
		}
	}

	public void SetDirection( BaseAvatarAnimation.Direction direction )
	{
		// Needs _avatarAnimation, so call it only after UpdatePlayerAvatarData.
		_avatarAnimation.direction = direction;
	}

	protected void InitPlayerAvatar(System.Action onComplete)
	{
		StartCoroutine( CoSetAvatar(onComplete) );
	}

	IEnumerator CoSetAvatar(System.Action onComplete)
	{
		// Polls once per frame until AvatarManager reports that loading has finished, then sets
		// the init flag and calls onComplete.
		while( !Singleton<AvatarManager>.Instance.loadFinished )
		{
			yield return null;
		}

		_isAvatarInit = true;

		if ( onComplete != null )
		{
			onComplete();
		}
	}

}
