/*
 * Wraps a pooled NPC avatar and plays the knock animations that the knock minigame drives: idle,
 * wind-up, hit, and the repeated chance-time hit. Every animation call is skipped while no avatar
 * has been taken from the pool by SetUp, but the hit sound and effect play regardless.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Common;
using Beltelio;

public class MiniGameKnockAvatarEnemy : Beltelio.Scene.BaseScript
{
	[SerializeField]
	Transform _ballHitPosition = null;
	[SerializeField]
	UIWidget _renderQueueTarget = null;
	[SerializeField]
	ParticleSystem _knockEffect = null;

	NpcAvatarAnimation _avatarAnimation = null;

	public Vector3 ballHitPosition
	{
		get {
			return _ballHitPosition.position;
		}
	}
	
	/// <summary>
	/// Takes an avatar from the pool only on the first call and reuses it afterwards; each call
	/// reloads the NPC's animation data, faces it front-left and returns it to idle.
	/// </summary>
	public void SetUp(int npcId)
	{
		if (_avatarAnimation == null)
		{
			_avatarAnimation = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
			_avatarAnimation.transform.parent = this.transform;
			_avatarAnimation.transform.localScale = Vector3.one;
			_avatarAnimation.transform.localPosition = Vector3.zero;
			_avatarAnimation.renderQueueAdjuster.targetWidget = _renderQueueTarget;
		}
		
		_avatarAnimation.direction = BaseAvatarAnimation.Direction.FrontLeft;
		NpcData npcData = MasterDataManager.GetNpc(npcId);
		NpcAvatarAnimationData npcAnimationData = new NpcAvatarAnimationData (npcData);
		_avatarAnimation.SetUp(npcAnimationData);

		Idle();
	}
	
	public override void Format()
	{
		base.Format();
	}
	
	public void Idle()
	{
		if (_avatarAnimation != null)
		{
			_avatarAnimation.Play(NpcAvatarAnimation.AnimationName.KnockWait);
		}
	}

	/// <summary>
	/// Returns at once when there is no avatar; otherwise the coroutine checks each end of frame
	/// until the wind-up stops playing, so callers can yield on it.
	/// </summary>
	public Coroutine PlayKnockBefore()
	{
		return StartCoroutine(CoPlayKnockBefore());
	}

	IEnumerator CoPlayKnockBefore()
	{
		if (_avatarAnimation != null)
		{
			_avatarAnimation.Play(NpcAvatarAnimation.AnimationName.KnockBefore);
		}
		
		while (_avatarAnimation != null && _avatarAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void PlayKnockAfter()
	{
		SoundManager.Instance.PlaySE(SeId.GameBatterHit);
		_knockEffect.Play();
		
		if (_avatarAnimation != null)
		{


			_avatarAnimation.Play(NpcAvatarAnimation.AnimationName.KnockAfter);
		}
	}

    public void PlayKnockSuccessive()
    {
        SoundManager.Instance.PlaySE(SeId.GameBatterHit);
        _knockEffect.Play();

        if (_avatarAnimation == null)
        {
            return;
        }

        // The chance-time animation is started only if it is not already playing, so successive
        // knocks do not restart it.
        if (_avatarAnimation.currentAnimation != NpcAvatarAnimation.AnimationName.KnockChanceTime)
            _avatarAnimation.Play(NpcAvatarAnimation.AnimationName.KnockChanceTime);
    }
}
