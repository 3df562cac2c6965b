/*
 * Base for the ability-up cutscene classes. It holds the three actor containers, the background
 * and line controllers, and default coroutines that subclasses override and chain to with
 * StartCoroutine(base...) as their last step. Assigning player, another or mob reparents the
 * avatar into its container and zeroes its local transform, so callers hand over an avatar and
 * position it by moving the container. The default CoResultAnimation plays the result sound and
 * fires the result and score callbacks, while the other coroutines only wait one frame.
 * MoveToHidePosition lets a scene park the containers it doesn't use.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;

public class AbilityUpSceneBase : BaseScript
{
	[SerializeField] protected GameObject _playerContainer = default (GameObject);
	[SerializeField] protected GameObject _anotherContainer = default (GameObject);
	[SerializeField] protected GameObject _mobContainer = default (GameObject);

	private PlayerAvatarAnimation _player = default (PlayerAvatarAnimation);
	private PlayerAvatarAnimation _another = default (PlayerAvatarAnimation);
	private MobAvatarAnimation _mob = default (MobAvatarAnimation);
	private AbilityUpBgController _bg = default (AbilityUpBgController);
	private AbilityUpLineController _line = default (AbilityUpLineController);

	protected OnShowResultDelegate _onShowResultCallback = default (OnShowResultDelegate);
	protected OnShowScoreDelegate _onShowScoreCallback = default (OnShowScoreDelegate);

	public delegate void OnShowResultDelegate();
	public delegate void OnShowScoreDelegate();

	/// <summary>
	/// Result grades shared by the cutscenes and the smoke effects. The switches shown here give
	/// Band no case, so it plays no sound or clip and goes straight to the common steps.
	/// </summary>
	public enum ResultType
	{
		Bad,
		Good,
		Nice,
		Excellent,
		Band,
	}

	public virtual GameObject playerContainer
	{
		set
		{
			_playerContainer = value;
		}
		get
		{
			return _playerContainer;
		}
	}

	public virtual PlayerAvatarAnimation player
	{
		set
		{
			// The container field must already be set, since the next line reads its transform.
			// Assigning a null avatar throws at that line.
			_player = value;

			_player.transform.parent = _playerContainer.transform;
			_player.transform.localPosition = Vector3.zero;
			_player.transform.localScale = Vector3.one;
			_player.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		get
		{
			return _player;
		}
	}

	public virtual GameObject anotherContainer
	{
		set
		{
			_anotherContainer = value;
		}
		get
		{
			return _anotherContainer;
		}
	}

	public virtual PlayerAvatarAnimation another
	{
		set
		{
			// Same reparenting as player, into the another container.
			_another = value;

			_another.transform.parent = _anotherContainer.transform;
			_another.transform.localPosition = Vector3.zero;
			_another.transform.localScale = Vector3.one;
			_another.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		get
		{
			return _another;
		}
	}

	public virtual GameObject mobContainer
	{
		set
		{
			_mobContainer = value;
		}
		get
		{
			return _mobContainer;
		}
	}

	public virtual MobAvatarAnimation mob
	{
		set
		{
			// Same reparenting as player, into the mob container.
			_mob = value;

			_mob.transform.parent = _mobContainer.transform;
			_mob.transform.localPosition = Vector3.zero;
			_mob.transform.localScale = Vector3.one;
			_mob.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		get
		{
			return _mob;
		}
	}

	public AbilityUpBgController bg
	{
		set
		{
			_bg = value;
		}
		get
		{
			return _bg;
		}
	}

	public AbilityUpLineController line
	{
		set
		{
			_line = value;
		}
		get
		{
			return _line;
		}
	}

	/// <summary>
	/// Default steps yield once, and yield return 0 waits one frame. An override that ends with
	/// StartCoroutine(base...) therefore finishes a frame after its own work.
	/// </summary>
	public virtual IEnumerator CoPlayAnimation()
	{
		yield return 0;
	}

	public virtual IEnumerator CoStartAnimation()
	{
		yield return 0;
	}

	public virtual IEnumerator CoChangeAnimation()
	{
		yield return 0;
	}

	/// <summary>
	/// Order matters to callers: the sound starts first, then the result callback runs, then the
	/// score callback, each skipped when null. The coroutine ends one frame later.
	/// </summary>
	public virtual IEnumerator CoResultAnimation(ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback)
	{
		switch (type)
		{
		case ResultType.Bad:
			SoundManager.Instance.PlaySE(SeId.PracticeNevermind);
			break;
		case ResultType.Good:
			SoundManager.Instance.PlaySE(SeId.PracticeSoundsGood);
			break;
		case ResultType.Nice:
			SoundManager.Instance.PlaySE(SeId.PracticeNice);
			break;
		case ResultType.Excellent:
			SoundManager.Instance.PlaySE(SeId.PracticeExcellent);
			break;
		}

		if (onShowResultCallback != null) {
			onShowResultCallback();
		}

		if (onShowScoreCallback != null) {
			onShowScoreCallback();
		}

		yield return 0;
	}

	/// <summary>
	/// Sets y to 5000 in the container's parent space rather than deactivating it, so the object
	/// and its children stay active. Null containers are ignored.
	/// </summary>
	protected void MoveToHidePosition(GameObject container)
	{
		if (container != null) {
			container.transform.localPosition = new Vector3(0, 5000, 0);
		}
	}
}
