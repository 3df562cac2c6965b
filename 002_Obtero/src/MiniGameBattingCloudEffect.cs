/*
 * Plays a trail of five cloud puffs at a moving target. Each puff's container is placed at the
 * target's position at the moment that puff starts, with waits of 0.2, 0.1, 0.07 and 0.04 seconds
 * between them, so the last puff starts 0.41 seconds after the first along the target's path.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

public class MiniGameBattingCloudEffect : BaseScript {

	#region define
	[SerializeField]
	private SpriteAnimationObject[] _animations;
	[SerializeField]
	private Transform[] _containers;
	#endregion

	public void Play(Transform target) {
		this.StartCoroutine (CoPlay(target));
	}


	private IEnumerator CoPlay(Transform target) {

		// as the prefab filled: five puffs, each moved by its own container
		if (_animations.Length == 0) {
			_animations = new SpriteAnimationObject[5];
			_containers = new Transform[5];
			for (int i = 0; i < 5; i++) {
				_animations [i] = MiniGameController.Own<SpriteAnimationObject> (null, transform);
				_containers [i] = _animations [i].transform;
			}
		}

		// Indexes 0 to 4 are used, so a serialized array must hold at least five animations and
		// five containers.
		this._containers [0].transform.position = target.position;
		this._animations [0].Play ();
		yield return new WaitForSeconds (0.2f);

		this._containers [1].transform.position = target.position;
		this._animations [1].Play ();
		yield return new WaitForSeconds (0.1f);

		this._containers [2].transform.position = target.position;
		this._animations [2].Play ();
		yield return new WaitForSeconds (0.07f);

		this._containers [3].transform.position = target.position;
		this._animations [3].Play ();
		yield return new WaitForSeconds (0.04f);

		this._containers [4].transform.position = target.position;
		this._animations [4].Play ();
	}
}
