/*
 * Drives one enemy avatar on the corps stage, from setup through selection, damage and defeat.
 * Setup binds the enemy data and the tap and item-drop callbacks, takes a pooled
 * NpcAvatarAnimation if none is held, and fills the info panel. Taps reach OnTap through
 * _rectMessage, and SelectTarget and ClearTarget toggle the target marker through isSeleted.
 * Enter, Leave and RunAway switch the tap collider off while the avatar moves. The damage and
 * defeat coroutines share isBeingAttacked and the random wait action, and RunAway stops the damage
 * coroutine before it starts its own.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Common;
using Beltelio;

public class CorpsEnemyAvatar : CorpsAvatar
{
	/// <summary>
	/// Marker shown under a selected enemy; PlayTargetEffect animates it in and ClearTarget hides
	/// it.
	/// </summary>
	[SerializeField] protected ColorObject _target;
	[SerializeField] protected CorpsEnemyInfo _enemyInfo;
	[SerializeField] protected UIButtonMessage _rectMessage;
	[SerializeField] private ParticleSystem _sweatLeft;
	[SerializeField] private ParticleSystem _sweatRight;
	[SerializeField] protected CorpsAvatarPosition[] _duelPositions;		// CorpsTeamCharacter で使用中になったらそのポジションにいく
	[SerializeField] private UILabel _enemyIdForDebugShow;

	protected NpcAvatarAnimation _npcAvatarAnimation {
		get	{ return _baseAvatarAnimation == null ? null : (NpcAvatarAnimation)_baseAvatarAnimation; }	// CorpsEnemyAvatar には NpcAvatarAnimation しかないので、キャストで良い
		set { _baseAvatarAnimation = value; }
	}
	public TeamCorpsRaidEnemyData enemyData { get; set; }
	public bool isSeleted { get; set; }
	/// <summary>
	/// Next slot in _duelPositions that GetDuelPosition hands out; Setup and ResetDuelPosition set
	/// it back to 0.
	/// </summary>
	private int _duelIndex;
	/// <summary>
	/// Tap and item-drop callbacks supplied by Setup; Format clears both so a pooled avatar holds
	/// no old callbacks.
	/// </summary>
	private EnemyAvatarDelegate _onTapAvatar;
	private EnemyAvatarDelegate _onItemDrop;
    private bool isBeingAttacked;	// isPlaying はアニメーションが終わって Idle に戻った時も true のようなので、フラグで持っておく

    #region avatar
	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the avatar's rect, with its collider, takes the tap
		_rectMessage.gameObject.AddComponent<BoxCollider>();
		_rectMessage.target = gameObject;
		_rectMessage.functionName = "OnTap";
		// as the scene file filled: the two spots where the attackers stand
		_duelPositions = new[] { NGUITools.AddChild<CorpsAvatarPosition>(gameObject), NGUITools.AddChild<CorpsAvatarPosition>(gameObject) };
	}

    /// <summary>
    /// アバター作成
    /// </summary>
	public virtual void Setup(TeamCorpsRaidEnemyData enemy, CorpsAvatarPosition avatarPosition,
		                      EnemyAvatarDelegate onTapAvatar, EnemyAvatarDelegate onItemDrop)
	{
		Setup(avatarPosition);
		_onTapAvatar        = onTapAvatar;
		_onItemDrop         = onItemDrop;
		// Leave and RunAway switch this collider off, so a pooled avatar must switch it back on
		// when it is set up again.
		_rectMessage.GetComponent<Collider>().enabled = true;
		enemyData = enemy;

		var animationData = new NpcAvatarAnimationData(MasterDataManager.GetNpc(enemy.enemyData.characterId));
		// Keeps an animation object the avatar already holds and takes one from the pool only when
		// none is held.
		if (_npcAvatarAnimation == null) 
		{
			_npcAvatarAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
			_npcAvatarAnimation.transform.parent				= _avatarContainer;
			_npcAvatarAnimation.transform.localScale			= Vector3.one;
			_npcAvatarAnimation.transform.localPosition			= Vector3.zero;
		}
		_npcAvatarAnimation.SetUp(animationData, null);
		_npcAvatarAnimation.renderQueueAdjuster.targetWidget	= avatarPosition.avatarDepth;

		// Hides and clears the sweat particles that a previous RunAway may have left playing.
		_sweatRight.gameObject.SetActive(false);
		_sweatRight.Clear();
		_sweatLeft.gameObject.SetActive(false);
		_sweatLeft.Clear();

		// Resets the damage and selection flags so a reused avatar starts out idle and unselected.
		isBeingAttacked = false;
		isSeleted       = false;
		_target.gameObject.SetActive(false);

		// Life of the strongest enemy with the same event and type, or int.MaxValue when there is
		// none; it goes to the gauge as its largest life.
		var largestMaxLife = MasterDataManager.GetStrongestCorpsEnemy(enemy.enemyData.eventId, enemy.enemyData.type) != null ?		// この雑魚タイプの最大値
			MasterDataManager.GetStrongestCorpsEnemy(enemy.enemyData.eventId, enemy.enemyData.type).life : int.MaxValue;
		_duelIndex = 0;
		_enemyInfo.Setup(enemy.level, enemy.remainLife, enemy.maxLife, largestMaxLife, enemy.specialityData);
	}

	protected virtual void OnTap()
	{
		// Without a tap callback a tap does nothing.
		if (_onTapAvatar != null)
		{
			_onTapAvatar(this);
		}
	}
	#endregion
	#region selected 
	public void SelectTarget()
	{
		// The bounce and the sound play on every tap, but the marker animation plays only on the
		// first selection until ClearTarget is called.
		StartCoroutine(PlaySelectEffect());
		Singleton<SoundManager>.Instance.PlaySE(SeId.Button);

		if (!isSeleted)
		{
			isSeleted = true;
			StartCoroutine(PlayTargetEffect());
		}
	}

	IEnumerator PlaySelectEffect()
	{
		// Scales the avatar to 1.1 over 0.07 s, then to 0.95 over 0.07 s, then back to 1 over 0.03
		// s, about 0.17 s in all.
		HOTween.To(_avatarContainer.transform, .07f, new TweenParms().Prop("localScale", Vector3.one * 1.1f).Ease(EaseType.Linear));
		yield return new WaitForSeconds(.07f);
		HOTween.To(_avatarContainer.transform, .07f, new TweenParms().Prop("localScale", Vector3.one * .95f).Ease(EaseType.Linear));
		yield return new WaitForSeconds(.07f);
		HOTween.To(_avatarContainer.transform, .03f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
	}

	IEnumerator PlayTargetEffect()
	{
		// The marker starts invisible at 2.3 times its size and turned 90 degrees on z. After 0.2
		// s it fades in over 0.2 s while it shrinks to 1 and turns back to 0 over 0.25 s.
		_target.transform.localScale = Vector3.one * 2.3f;
		_target.transform.localRotation = Quaternion.Euler(50, 0, 90);
		_target.gameObject.SetActive(true);
		_target.alpha = 0;

		yield return new WaitForSeconds(.2f);
		_target.ChangeAlpha(1, .2f, null, EaseType.Linear);
		HOTween.To(_target.transform, .25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		HOTween.To(_target.transform, .25f, new TweenParms().Prop("localRotation", Quaternion.Euler(50, 0, 0)).Ease(EaseType.Linear));
	}

	public void ClearTarget()
	{
		isSeleted = false;
		_target.gameObject.SetActive(false);
	}
	#endregion
	#region state
	public void ResetToGate() 
	{
		_cacheTransform.position = avatarPosition.gatePoint.position;
	}

	public override void Enter(CompleteDelegate onComplete = null)
	{
		// Taps are blocked while the avatar walks in. On completion the collider is switched back
		// on, the avatar idles, and then the caller's callback runs.
		_rectMessage.GetComponent<Collider>().enabled = false;

		base.Enter(delegate()
		{
			_rectMessage.GetComponent<Collider>().enabled = true;
			Idle();
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	// バグのため単体のステートに分化
	public override void Leave(CompleteDelegate onComplete = null)
	{
		_rectMessage.GetComponent<Collider>().enabled = false;
		// Drops the selection before leaving. Release runs only after the base leave finishes, and
		// the caller's callback runs after that.
		ClearTarget();
		base.Leave(delegate()
		{
			Release();
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	public override void Idle()
	{
		if (_npcAvatarAnimation != null)
		{
			// Faces the direction of its position before the wait action and the base idle start.
			_npcAvatarAnimation.direction = avatarPosition.direction;
		}

		PlayRandomWaitAction();
		base.Idle();
	}

	protected override void IdleAnimation()
	{
		Play(NpcAvatarAnimation.AnimationName.PitchingWait);
	}

	protected override void Run()
	{
		Play(NpcAvatarAnimation.AnimationName.Run);
	}

	public override void JumpAnimation()
	{
		Play(NpcAvatarAnimation.AnimationName.PitchingWaitBounce);
	}

	public override void WaitActionAnimation()
	{
		Play(NpcAvatarAnimation.AnimationName.PitchingWaitAction);
	}
	#endregion
	protected override void ReleasePoolingObject()
	{
		Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_npcAvatarAnimation);
		Singleton<PoolingManager>.Instance.ReleasePoolingObject<CorpsEnemyAvatar>(this);
	}

	public void Play(NpcAvatarAnimation.AnimationName animationName)
	{
		if (_npcAvatarAnimation == null) return;
		_npcAvatarAnimation.Play(animationName);
	}

	public void PlayGetDamage()
	{
		UnityEngine.Debug.Log("damage");
		// Ignored while a damage animation is running. The coroutine is started by name so that
		// StopCoroutine("CoPlayGetDamage") elsewhere can stop it.
		if (!isBeingAttacked)
		{
			StopRandomWaitAction();
			StopCoroutine("CoPlayGetDamage");
			StartCoroutine("CoPlayGetDamage");
		}
	}

	IEnumerator CoPlayGetDamage()
	{
		// Without an animation the coroutine ends before it sets the flag.
		if (_npcAvatarAnimation == null) yield break;

		isBeingAttacked = true;

		_npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.PitchingWaitDamage);
		while (_npcAvatarAnimation.isPlaying) yield return 0;	// damage one-shot

		// After the one-shot damage animation, the avatar goes back to the idle animation, clears
		// the flag and resumes the random wait action.
		IdleAnimation();
		isBeingAttacked = false;
		PlayRandomWaitAction();
	}

	public virtual void RunAway(CompleteDelegate onComplete = null)
	{
		_rectMessage.GetComponent<Collider>().enabled = false;
		ClearTarget();

		// Without an animation the callback runs at once, and the defeat sequence and Release are
		// skipped.
		if (_npcAvatarAnimation == null)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		// アニメーション優先
		StopRandomWaitAction();
		// Stops any running damage animation so that its ending does not start the idle animation
		// over the defeat.
		StopCoroutine("CoPlayGetDamage");
		StartCoroutine(CoRunAway(onComplete));
	}

	private IEnumerator CoRunAway(CompleteDelegate onComplete = null)
	{
		if (enemyData.remainLife > 0)
		{
			// HPを 0 にしてからじゃないと、HPゲージが0になっていないため、0に戻そう。
			UpdateLife(0);
            // 0.4秒後に演出を再生しだす
            yield return new WaitForSeconds(0.4f);
		}
		
		// One frame always passes here, whether or not the life was forced to 0.
		yield return 0;

		// やられたアニメーションを再生
		_npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.JumpSad);
		Singleton<SoundManager>.Instance.PlaySE(SeId.Cry);
		while (_npcAvatarAnimation.isPlaying) yield return 0;	// damage one-shot

		// The item drop fires after the sad jump finishes, before the avatar runs off.
		if (_onItemDrop != null)
		{
			_onItemDrop(this);
		}

		// 退場方向を変更
		if (_cacheTransform.position.x > avatarPosition.gatePoint.position.x)
        {
            // 進行方法に汗を発生させる
            _npcAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;
            _sweatRight.gameObject.SetActive(true);
			_sweatRight.Play();
        }
		else
        {
            // 進行方法に汗を発生させる
            _npcAvatarAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
            _sweatLeft.gameObject.SetActive(true);
			_sweatLeft.Play();
		}

		_npcAvatarAnimation.Play(NpcAvatarAnimation.AnimationName.RunSad);

		// ゲートまで移動して処理終了
		var leavePosition = new Vector3(avatarPosition.gatePoint.position.x, _cacheTransform.position.y, 0);
		// The distance is measured in parent space. For example, 300 units at a movingSpeed of 300
		// gives a 1 s tween.
		var distance = Vector2.Distance(_cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint(leavePosition));
		var duration = distance / movingSpeed;
		// Kills earlier tweens on the transform so that they do not fight the exit move.
		HOTween.Kill(_cacheTransform);
		HOTween.To(_cacheTransform, duration, new TweenParms().Prop("position", leavePosition).Ease(EaseType.Linear)
			                       .OnComplete(delegate()
			{
				Release();
				if (onComplete != null)
				{
					onComplete();
				}
			})
			);
	}

	// ダブル交戦時
	public CorpsAvatarPosition GetDuelPosition()
	{
		// Hands out the slots in turn and wraps around; with two slots the order is 0, 1, 0, 1.
		var position = _duelPositions[_duelIndex++];
		if (_duelIndex >= _duelPositions.Length) { _duelIndex = 0; }
		return position;
	}
	public void ResetDuelPosition()
	{
		_duelIndex = 0;
	}

	public void UpdateLife(int remainLife, bool useAnimation = true)
	{
		// Only moves the gauge; enemyData keeps its own remainLife.
		_enemyInfo.UpdateHpGauge(remainLife, useAnimation);
	}

	public override void Release()
	{
		base.Release();
	}

	protected override void FormatAnimation()
	{
		base.FormatAnimation();
		// A format also stops any damage coroutine, so its ending cannot replay idle on a
		// formatted avatar.
		StopCoroutine("CoPlayGetDamage");
	}

	public override void Format()
	{
		base.Format();
		_onTapAvatar = null;
		_onItemDrop  = null;
	}

	public delegate void EnemyAvatarDelegate(CorpsEnemyAvatar enemyAvatar);
}
