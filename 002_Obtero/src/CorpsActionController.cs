using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

/// <summary>
/// Plays the team mates' actions that the corps state brings, in order and each once: a start
/// sends the ally to its enemy, a completion has it attack. Actions too old to play are passed
/// over. isPuase holds the playing back; StopAction (isStopped) ends it until isStopped is cleared.
/// </summary>
public class CorpsActionController : BaseScript
{
	[SerializeField]
	private float _actionInterval = 0.3f;

	private CorpsEnemyController _enemyController;
	private CorpsAllyController _allyController;
	private readonly HashSet<long> _playedActionIds = new HashSet<long>();
	private Coroutine _playCoroutine;

	public bool isStopped { get; set; }
	public bool isPuase { get; set; }

	public void Setup(CorpsController corpsController, CorpsEnemyController enemyController, CorpsAllyController allyController)
	{
		_enemyController = enemyController;
		_allyController = allyController;
		_playedActionIds.Clear();
		isStopped = false;
		isPuase = false;
	}

	/// <summary>Starts playing the actions not yet played (if not already playing or stopped).</summary>
	public void Play()
	{
		if (isStopped || _playCoroutine != null || !gameObject.activeInHierarchy)
		{
			return;
		}
		_playCoroutine = StartCoroutine(CoPlay());
	}

	public void StopAction()
	{
		isStopped = true;
		if (_playCoroutine != null)
		{
			StopCoroutine(_playCoroutine);
			_playCoroutine = null;
		}
	}

	private IEnumerator CoPlay()
	{
		CorpsState state = CorpsLogic.GetState();
		var actions = new List<UserCorpsActionData>(state.corpsActions);
		actions.Sort((a, b) => a.seqNumber.CompareTo(b.seqNumber));
		foreach (UserCorpsActionData action in actions)
		{
			while (isPuase)
			{
				yield return null;
			}
			if (!_playedActionIds.Add(action.id) || action.IsExpiredForPlaying())
			{
				continue;
			}
			CorpsAllyAvatar ally = _allyController.FindAlly(action.userId);
			if (ally == null)
			{
				continue;
			}
			if (action.isStart)
			{
				CorpsEnemyAvatar enemy = _enemyController.FindEnemy(action.enemyId);
				if (enemy != null)
				{
					ally.MoveToEnemy(enemy);
				}
			}
			else if (action.isComplete)
			{
				ally.PlayAttackAction(action);
			}
			yield return new WaitForSeconds(_actionInterval);
		}
		_playCoroutine = null;
	}
}
