/*
 * Abstract base for duel avatar animations: subclasses manage avatars per index and override
 * CoAvatarAnimation, which Play starts and Stop halts. Format stops the animation before the base
 * teardown.
 */
using UnityEngine;
using System.Collections;

public abstract class DuelBaseAnimation : Beltelio.Scene.BaseScript {

	[SerializeField]
	protected Transform _root;
	
	public abstract void ResetThenPlay();

	public abstract void ClearAvatar(DuelAvatar avatar);
	public abstract void UpdateAvatar(DuelAvatar avatar, int avatarIndex);
	public abstract Transform GetAvatarContainer(int avatarIndex);
	public abstract void AvatarLeave(int avatarIndex, bool isImmediate);

	public abstract bool HasAvatar(int avatarIndex);
	public abstract bool HasOpponent(int avatarIndex);
	public abstract void CheckOpponentBack(int avatarIndex);

	public override void Format()
	{
		Stop();
		base.Format();
	}

	protected virtual void FormatAnimation()
	{
		// The coroutine is started and stopped by name, because StopCoroutine with a string only
		// stops coroutines started by that name. The subclass override is what actually runs.
		StopCoroutine("CoAvatarAnimation");
	}

	/// <summary>
	/// アニメーションを即停止し、コルーチンを消す
	/// </summary>
	public void Stop()
	{
		FormatAnimation();
	}

	/// <summary>
	/// アニメーションを再生する
	/// </summary>
	public virtual void Play()
	{
		StartCoroutine("CoAvatarAnimation");
	}
    
    protected virtual IEnumerator CoAvatarAnimation()
    {
        yield return 0;
    }
}
