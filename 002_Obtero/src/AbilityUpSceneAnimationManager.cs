/*
 * Chooses one of four ability-up scene animations by ability type and passes the player, another,
 * mob and coroutine calls through to it. Setup must run first. It hides all four scenes, activates
 * the chosen one, and hands it the shared background and line controllers. The Co methods start
 * the current scene's coroutine on this object and yield until it ends.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class AbilityUpSceneAnimationManager : Beltelio.Scene.BaseScript
{
	[SerializeField]
	AbilityUpBgController _bgBase;
	[SerializeField]
	AbilityUpLineController _lineBase;
	[SerializeField]
	AbilityUpSceneBase _animation1;
	[SerializeField]
	AbilityUpSceneBase _animation2;
	[SerializeField]
	AbilityUpSceneBase _animation3;
	[SerializeField]
	AbilityUpSceneBase _animation4;

	/// <summary>
	/// Stays null until Setup assigns it; every property and coroutine below dereferences it.
	/// </summary>
	private AbilityUpSceneBase _currentScene;

	public PlayerAvatarAnimation player
	{
		get{ return _currentScene.player; }
		set{ _currentScene.player = value; }
	}

	public PlayerAvatarAnimation another
	{
		get{ return _currentScene.another; }
		set{ _currentScene.another = value; }
	}

	public MobAvatarAnimation mob
	{
		get{ return _currentScene.mob; }
		set{ _currentScene.mob = value; }
	}

	/// <summary>
	/// Power and Velocity map to scene 1, Meet and BreakingBall to scene 2, Run and Control to
	/// scene 3, and Fielding to scene 4. Any other value leaves _currentScene as it was before.
	/// </summary>
	public void Setup(Obtero.Const.AbilityType type)
	{
		switch(type)
		{
		case Obtero.Const.AbilityType.Power:
		case Obtero.Const.AbilityType.Velocity:
			_currentScene = _animation1;
			break;
		case Obtero.Const.AbilityType.Meet:
		case Obtero.Const.AbilityType.BreakingBall:
			_currentScene = _animation2;
			break;
		case Obtero.Const.AbilityType.Run:
		case Obtero.Const.AbilityType.Control:
			_currentScene = _animation3;
			break;
		case Obtero.Const.AbilityType.Fielding:
			_currentScene = _animation4;
			break;
		}

		// All four scenes are hidden first, so only the chosen one stays active even when Setup is
		// called again with a different type.
		this.HideAnimations();
		_currentScene.gameObject.SetActive(true);
		_currentScene.bg = _bgBase;
		_currentScene.line = _lineBase;
	}

	private void HideAnimations()
	{
		_animation1.gameObject.SetActive(false);
		_animation2.gameObject.SetActive(false);
		_animation3.gameObject.SetActive(false);
		_animation4.gameObject.SetActive(false);
	}

	public IEnumerator CoPlayAnimation()
	{
		yield return this.StartCoroutine(_currentScene.CoPlayAnimation());
	}

	public IEnumerator CoStartAnimation()
	{
		yield return this.StartCoroutine(_currentScene.CoStartAnimation());
	}

	public IEnumerator CoChangeAnimation()
	{
		yield return this.StartCoroutine(_currentScene.CoChangeAnimation());
	}

    public IEnumerator CoResultAnimation(AbilityUpSceneBase.ResultType type, AbilityUpSceneBase.OnShowResultDelegate onShowResult, AbilityUpSceneBase.OnShowScoreDelegate onShowScore)
	{
		yield return this.StartCoroutine(_currentScene.CoResultAnimation(type, onShowResult, onShowScore));
	}
}
