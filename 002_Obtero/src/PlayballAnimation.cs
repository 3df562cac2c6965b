/*
 * Shows the play-ball banner. SetUp hides the line root and the sprite. Play stores the callback
 * and starts CoPlayPlayball, which shows both, plays a cheer voice and waits on the inherited
 * CoPlayAnimation running the PlayBallAnimation clip. When the clip finishes, the delegate hides
 * both again and then invokes the stored callback.
 */
using System.Collections;
using Beltelio;
using UnityEngine;

public class PlayballAnimation : SpeedScaleAnimation
{
	[SerializeField]
	private GameObject _lineRoot;

	[SerializeField]
	private UISprite _playball;

	private OnBaseGameAnimationComplete _callback;

	public override void SetUp(params object[] args)
	{
		base.SetUp(args);
		_lineRoot.SetActive(false);
		_playball.gameObject.SetActive(false);
	}

	public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayPlayball());
	}

	public IEnumerator CoPlayPlayball()
	{
		_lineRoot.SetActive(true);
		_playball.gameObject.SetActive(true);
		Singleton<SoundManager>.Instance.PlayVoice(VoiceId.GameCheerGreat, 1f);
		yield return StartCoroutine(CoPlayAnimation(delegate
		{
			_lineRoot.gameObject.SetActive(false);
			_playball.gameObject.SetActive(false);
			if (_callback != null)
			{
				_callback();
			}
		}, "PlayBallAnimation"));
	}
}
