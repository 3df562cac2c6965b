/*
 * Plays the short intro shown before a team showdown minigame. Open adds this scene with a Param
 * or, when it is already active, replays the animation with the new data. CoPlay shows the player,
 * rival, rival name and position, holds for 2 seconds, hides, waits 0.3 seconds, runs onComplete
 * and removes the scene a frame later. Play stops any routine still running first, so only the
 * latest Param's animation and callback finish.
 */
using System;
using System.Collections;
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

public class TeamShowdownMiniGameStartScene : SceneRoot
{
	public class Param
	{
		public int position;

		public PlayerAvatarAnimationData rivalAnimationData;

		public PlayerAvatarAnimationData playerAnimationData;

		public NpcAvatarAnimationData npcIdRivalAnimationData;

		public string rivalName;

		public Action onComplete;
	}

	[SerializeField]
	private TeamShowdownMiniGameStart _minigameStartAnimation;

	private Param _param;

	private Coroutine _playRoutine;

	public static void Open(PlayerAvatarAnimationData player, PlayerAvatarAnimationData opponent, NpcAvatarAnimationData npcIdOpponent, string opponentName, int position, Action onComplete = null)
	{
		Param param = new Param();
		param.position = position;
		param.rivalAnimationData = opponent;
		param.npcIdRivalAnimationData = npcIdOpponent;
		param.playerAnimationData = player;
		param.onComplete = onComplete;
		param.rivalName = opponentName;
		Param sceneParam = param;
		TeamShowdownMiniGameStartScene activeScene = SceneManager.Instance.GetActiveScene<TeamShowdownMiniGameStartScene>();
		if (null == activeScene)
		{
			SceneManager.Instance.AddScene<TeamShowdownMiniGameStartScene>(null, sceneParam);
		}
		else
		{
			activeScene.Play(sceneParam);
		}
	}

	public override void Init()
	{
		base.Init();
		// The animation object stays hidden until CoPlay activates it; Setup runs here once per
		// Init.
		_minigameStartAnimation.gameObject.SetActive(false);
		_minigameStartAnimation.Setup();
	}

	public override void InitWithParam(object sceneParam)
	{
		_param = (Param)sceneParam;
		base.InitWithParam(sceneParam);
	}

	public override void StartScene()
	{
		base.StartScene();
		// StartScene plays the Param stored by InitWithParam; later Open calls reach Play
		// directly.
		Play(_param);
	}

	public override void Format()
	{
		base.Format();
		_param = null;
	}

	private void Play(Param param)
	{
		_param = param;
		if (_playRoutine != null)
		{
			// A stopped run never reaches its onComplete, so only the replacing Param's callback
			// runs.
			StopCoroutine(_playRoutine);
		}
		_playRoutine = StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		_minigameStartAnimation.gameObject.SetActive(true);
		_minigameStartAnimation.Show(_param.playerAnimationData, _param.rivalAnimationData, _param.npcIdRivalAnimationData, _param.rivalName, _param.position);
		yield return new WaitForSeconds(2f);
		_minigameStartAnimation.Hide();
		yield return new WaitForSeconds(0.3f);
		_minigameStartAnimation.gameObject.SetActive(false);
		if (_param.onComplete != null)
		{
			_param.onComplete();
		}
		// The param is cleared and one frame passes after the callback before the scene removes
		// itself.
		_param = null;
		yield return null;
		SceneManager.Instance.RemoveScene<TeamShowdownMiniGameStartScene>(false);
	}
}
