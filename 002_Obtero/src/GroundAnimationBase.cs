/*
 * Base with empty virtual Setup and Play hooks that background animations override.
 */
using System.Collections.Generic;
using Beltelio.Scene;

/// <summary>
/// 会話開始後に流れる、背景アニメーションのベース
/// </summary>
public class GroundAnimationBase : BaseScript
{
	public virtual void Setup(List<PlayerAvatarAnimation> avatars) {}
	public virtual void Play() {}
}
