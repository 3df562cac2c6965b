/*
 * Base behaviour for duel avatars, wrapping a BaseAvatarAnimation that subclasses supply through
 * _baseAvatarAnimation with movement, facing and idle routines. Setup places the avatar on a
 * DuelAvatarPosition and registers Release for scene changes. MoveToTarget tweens position and
 * scale with HOTween, and GoAndPlayAnimation re-parents the avatar onto an animation slot before
 * moving there. The CoPlayBat coroutine, the PlayWaitAction coroutine and the Invoke-driven
 * CheckRandomWaitAction loop are all stopped by FormatAnimation, which MoveToTarget, Idle, Stand,
 * PlayBat and Release call first.
 */
using System;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;

public class DuelAvatar : BaseScript
{
	public delegate void CompleteDelegate();

	/// <summary>
	/// Default speed in local units per second, used when a subclass does not override movingSpeed.
	/// </summary>
	private const float _movingSpeed = 400;
	// ================================

	[SerializeField]
	protected Transform _avatarContainer = null;
	/// <summary>
	/// Set in Setup. Any movement or turn before Setup dereferences null.
	/// </summary>
	protected Transform _cacheTransform;
	[SerializeField]
	protected DuelPlayerName _name = null;
	[SerializeField]
	protected UIButtonMessage _rectMessage = null;

	/// <summary>
	/// Supplies the slot's position, scale, facing direction and the animation lists that
	/// GoAndPlayAnimation indexes.
	/// </summary>
	[NonSerialized]
	public DuelAvatarPosition avatarPosition;

	// ================================

	public bool isMoving
	{
		get;
		set;
	}

	protected virtual float movingSpeed
	{
		get
		{
			return _movingSpeed;
		}
	}

	protected virtual BaseAvatarAnimation _baseAvatarAnimation
	{
		get;
		set;
	}

	public DuelBaseAnimation firstAniamtion
	{
		get
		{
			// Throws when the position's animation list is empty.
			return this.avatarPosition.animations[0];
		}
	}

	public int firstAvatarIndex
	{
		get
		{
			return this.avatarPosition.avatarIndexs[0];
		}		
	}

	public DuelPlayerName playerName
	{
		get
		{
			return _name;
		}
	}

	// ================================

	public string lastAnimationName
	{
		get
		{
			if (_baseAvatarAnimation != null)
			{
				return _baseAvatarAnimation.lastAnimationName;
			}
			return string.Empty;
		}
	}
	public BaseAvatarAnimation.Direction direction
	{
		get
		{
			// Unlike the setter, the getter has no null guard, so reading it without an animation
			// throws NullReferenceException.
			return _baseAvatarAnimation.direction;
		}
		set
		{
			if (_baseAvatarAnimation != null)
			{
				_baseAvatarAnimation.direction = value;
			}
		}
	}

	// ================================

	protected void Setup(DuelAvatarPosition avatarPosition)
	{
		// Removing before adding keeps a reused pooled avatar from registering Release twice.
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(this.Release);
		Singleton<SceneManager>.Instance.AddOnStartChangeScene(this.Release);
		_name.Hide();

		isMoving = false;
		_cacheTransform = transform;

		this.avatarPosition = avatarPosition;
		_cacheTransform.position = avatarPosition.transform.position;
		_cacheTransform.localScale = avatarPosition.transform.localScale;
		_name.transform.localScale = Vector3.one;
		// Z is derived from the position just set.
		AdjustPositionZ();
	}

	public void MoveToTarget(Vector3 targetPosition, Vector3 targetScale, CompleteDelegate onComplete = null, float? time = null)
	{
		if (_baseAvatarAnimation == null)
		{
			Debug.LogWarning("_baseAvatarAnimation is null");
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		FormatAnimation();
		Run();
		isMoving = true;

		// Facing rule: a target at or below faces FrontRight if it is to the left, otherwise FrontLeft. A
		// target above faces BackRight if to the left, otherwise BackLeft.
		if (_cacheTransform.position.y >= targetPosition.y)
		{
			_baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ?
				BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
		}
		else
		{
			_baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ?
				BaseAvatarAnimation.Direction.BackRight : BaseAvatarAnimation.Direction.BackLeft;
		}

		// The distance is 2D, measured in the parent's local space, and ignores z. For example,
		// 200 units at speed 400 gives 0.5 s, or 0.4 s for an ally at 500.
		float distance = Vector2.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(targetPosition));
		float moveDuration = distance / this.movingSpeed;
		// An explicit time replaces the speed-based duration entirely.
		if (time != null)
		{
			moveDuration = (float)time;
		}

		// Kills any earlier move on this transform so two position tweens never run at once.
		HOTween.Kill(_cacheTransform);

		HOTween.To(_cacheTransform, moveDuration, 
			new TweenParms().Prop("position", targetPosition)
				.Prop("localScale", targetScale)
				.Ease(EaseType.Linear)
				.OnComplete(delegate() {
					isMoving = false;
					if (onComplete != null)
					{
						onComplete ();
					}
				}));
	}
	
	public override void Format()
	{
		FormatAnimation();
		base.Format();
	}

	public virtual void Release()
	{
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(this.Release);
		FormatAnimation();

		// During a scene change the object is neither deactivated nor pooled, but the animation
		// reference is still dropped.
		if (Singleton<SceneManager>.Instance.isChanging == false &&
		    _baseAvatarAnimation != null)
		{
			_baseAvatarAnimation.Release();

			gameObject.SetActive(false);
			ReleasePoolingObject();
		}

		_baseAvatarAnimation = null;
	}

	/// <summary>
	/// Subclasses override this to return their objects to the pool; the base does nothing.
	/// </summary>
	protected virtual void ReleasePoolingObject()
	{
	}

	public void Play(string animationName)
	{
		if (_baseAvatarAnimation != null)
		{
			_baseAvatarAnimation.Play(animationName);
		}
	}

	public void GotoTime(float time)
	{
		if (_baseAvatarAnimation != null)
		{
			_baseAvatarAnimation.GotoTime(time);
		}
	}

	protected void Run()
	{
		Play("Run");
	}

	public virtual void FormatAnimation()
	{
		// Coroutines are stopped by name, which works because they were started by name.
		StopCoroutine("CoPlayBat");
		StopRandomWaitAction();
	}

	public bool IsPlayingAnimation()
	{
		if (_baseAvatarAnimation != null)
		{
			return _baseAvatarAnimation.isPlaying;
		}
		// A missing animation is reported as not playing.
		Debug.LogError("no _baseAvatarAnimation!!!");
		return false;
	}

	public void PlayBat()
	{
		FormatAnimation();
		StartCoroutine("CoPlayBat");
	}

	private IEnumerator CoPlayBat()
	{
		// Repeats until the animation is gone. It waits frame by frame while each clip plays,
		// pauses 0.1 s between SwingReady and Swing, and pauses a random 0.1 to 0.3 s after each
		// swing.
		while (true)
		{
			if (_baseAvatarAnimation == null)
			{
				yield break;
			}

			Play("SwingReady");
			while (_baseAvatarAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForSeconds(0.1f);
			Play("Swing");
			while (_baseAvatarAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
		}
	}

	private void ShowName()
	{
		_name.Play();
	}

	protected void AdjustPositionZ()
	{
		// z is y plus x divided by 1000. For example, local (50, 100) gives z = 100.05.
		float z = transform.localPosition.y + transform.localPosition.x / 1000;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
	}

	public void GoAndPlayAnimation(int animationIndex = 0, DuelAvatar.CompleteDelegate onComplete = null, bool isImmediate = false)
	{
		// An index past the last animation logs an error and still calls onComplete.
		if (animationIndex > avatarPosition.animations.Count - 1)
		{
			Debug.LogError("no animtion");
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}
		DuelBaseAnimation targetAnimation = avatarPosition.animations[animationIndex];
		int avatarIndex = avatarPosition.avatarIndexs[animationIndex];
		Transform avatarContainer = targetAnimation.GetAvatarContainer(avatarIndex);

		// Assigning parent keeps the world position, so MoveToTarget measures the walk in the new
		// container's space.
		this.transform.parent = avatarContainer;

		if (!isImmediate)
		{
			MoveToTarget(avatarContainer.position, Vector3.one , delegate()
          	{
				targetAnimation.UpdateAvatar(this, avatarIndex);
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}
		else
		{
			// The immediate path skips the tween: the avatar stands and registers with the slot at
			// once.
			Play("Stand");
			targetAnimation.UpdateAvatar(this, avatarIndex);
		}
	}

	public void Stand()
	{
		FormatAnimation();
		Play("Stand");
	}
	public void TurnToPositon(Vector3 targetPosition)
	{
		if (_baseAvatarAnimation == null)
		{
			Debug.LogWarning("_baseAvatarAnimation is null");
			return;
		}

		//avatar Turn to target position
		if (_cacheTransform.position.y >= targetPosition.y)
		{
			_baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ?
				BaseAvatarAnimation.Direction.FrontRight : BaseAvatarAnimation.Direction.FrontLeft;
		}
		else
		{
			_baseAvatarAnimation.direction = _cacheTransform.position.x > targetPosition.x ?
				BaseAvatarAnimation.Direction.BackRight : BaseAvatarAnimation.Direction.BackLeft;
		}
	}

	public void StopDuelAnimation()
	{
		this.firstAniamtion.ClearAvatar(this);
	}

	public void UpdateAvatarDepth(UIWidget depth)
	{
		// There is no null guard here, so calling this without an animation throws.
		_baseAvatarAnimation.renderQueueAdjuster.targetWidget = depth;
	}

	public virtual void Idle()
	{
		if (_baseAvatarAnimation != null)
		{
			// Restores the facing configured on the position before playing the idle clip.
			_baseAvatarAnimation.direction = this.avatarPosition.direction;
		}
		AdjustPositionZ();
		FormatAnimation();
		IdleAnimation();
	}

	protected virtual void IdleAnimation()
	{
		Play("Stand");
	}

	public virtual void PlayPitchingWait()
	{
		Idle();
		PlayRandomWaitAction();
	}

	public void PlayRandomWaitAction()
	{
		// The first wait action comes after 3 to 5 s, and CheckRandomWaitAction then reschedules
		// itself every 4 to 7 s until StopRandomWaitAction.
		float nextTime = UnityEngine.Random.Range(3.0f, 5.0f);

		CancelInvoke("CheckRandomWaitAction");
		Invoke("CheckRandomWaitAction", nextTime);
	}

	public void StopRandomWaitAction()
	{
		CancelInvoke("CheckRandomWaitAction");
		StopCoroutine("PlayWaitAction");
	}

	private void CheckRandomWaitAction()
	{
		float nextTime = UnityEngine.Random.Range(4.0f, 7.0f);
		// Restarting by name prevents overlapping wait actions.
		StopCoroutine("PlayWaitAction");
		StartCoroutine("PlayWaitAction");
		Invoke("CheckRandomWaitAction", nextTime);
	}

	protected virtual IEnumerator PlayWaitAction()
	{
		// The base version only waits one frame; subclasses override it with real wait actions.
		yield return 0;
	}
}
