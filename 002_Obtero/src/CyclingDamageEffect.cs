/*
 * Plays a burst of heart particle animations one after another. Play caps the count at ten,
 * shuffles the clip numbers and schedules IntervalPlay, which re-invokes itself until the limit is
 * reached. A coroutine then hides each particle once its animation stops. Setup picks gold or
 * normal heart sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Beltelio;
using Beltelio.Extension;


public class CyclingDamageEffect : MonoBehaviour {
	[SerializeField] Animation[] _particles;
	[SerializeField] USprite[] _sprites;

	int _currentIndex;
	int _limit;
	readonly float _interval;
	readonly int _max = 10;

	/// <summary>
	/// Clip suffixes for each slot; they are reshuffled on every Play, so the order of
	/// CyclingDamageHeart1 to 7 varies.
	/// </summary>
	List<int> _indexs = new List<int>(){1, 2, 3, 4, 5, 6, 7, 1, 2, 3};

	public void Setup(bool isBonus) {
		string name = isBonus ? "heart_gold1" : "heart1";
		foreach (var s in _sprites) {
			s.ChangeSprite(name);
		}
	}

	public void Play(int amount) {
		_currentIndex = 0;
		// An amount of 15 gives a limit of 10; an amount of 0 or below plays nothing and never
		// starts the hiding coroutine.
		_limit = amount < _max ? amount : _max;
		_indexs.Shuffle();
		if (_currentIndex < _limit) {
			Invoke("IntervalPlay", _interval);
		}
	}

	void IntervalPlay() {
		Animation a = _particles[_currentIndex];
		a.gameObject.SetActive(true);
		a.transform.localPosition = new Vector2(UnityEngine.Random.Range(-10, 10), UnityEngine.Random.Range(-50, 50));
		a.Play("CyclingDamageHeart" + _indexs[_currentIndex]);
		++_currentIndex;
		if (_currentIndex < _limit) {
			Invoke("IntervalPlay", _interval);
		}
		else {
			StartCoroutine(CoIntervalPlay());
		}
	}

	IEnumerator CoIntervalPlay() {
		// Waits on the particles in array order, so a later particle is hidden only after every
		// earlier one has finished.
		foreach (var anim in _particles) {
			while (anim.isPlaying) {
				yield return null;
			}
			anim.gameObject.SetActive(false);
		}
	}
}
