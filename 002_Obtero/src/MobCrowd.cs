/*
 * Sets up and starts a crowd of background characters. CoCreate builds each avatar not marked
 * auto-create and waits a frame after every avatar. Play starts active avatars, and active
 * controllers that are not on auto-play.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;


//! 群衆配置
public class MobCrowd : BaseScript
{
	[SerializeField]
	private MobCrowdAvatarAnimation[] _avatars;

	[SerializeField]
	private MobCharaControllerBase[] _charas = new MobCharaControllerBase[0];

	//! コルーチンでアバターを生成する
	public IEnumerator CoCreate()
	{
		foreach (var avatar in _avatars)
		{
			if (!avatar.isAutoCreate)
			{
				avatar.Create();
			}
			// Yields even for skipped avatars, so the coroutine takes one frame per avatar.
			yield return 0;
		}
	}

	//! 再生可能な状態なら再生
	public void Play()
	{
		foreach (var avatar in _avatars)
		{
			if (avatar.gameObject.activeInHierarchy)
			{
				avatar.Play();
			}
		}

		foreach (var chara in _charas)
		{
			if (!chara.gameObject.activeInHierarchy || chara.isAutoPlay) continue;
			chara.StartAnimationPlay();
		}
	}
}
