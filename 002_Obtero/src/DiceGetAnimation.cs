/*
 * Plays a dice-reward effect. Play clamps the count to six, sets the number images to the
 * requested count and starts CoPlay. CoPlay takes each die's slot from a layout table chosen by
 * the count, pops the dice up one after another, flashes the number and a light, and then throws
 * every die to the target's world position. The completion callback fires as soon as the throws
 * start. The target-hit callback fires once per die, in order, as each throw ends.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// サイコロを獲得する演出
/// </summary>
public class DiceGetAnimation : BaseScript
{
	public delegate void OnComplete();

	public delegate void OnTargetHitComplete(int i);

	[SerializeField]
	GameObject _diceContainer;

	[SerializeField]
	GameObject[] _dices;

	[SerializeField]
	ColorObject _numberContainer;

	[SerializeField]
	NumberImage _numberImage;

	[SerializeField]
	NumberImage _numberImageLight;

	[SerializeField]
	ColorObject _lightEffect;

	int _diceCount;

	OnComplete _onComplete;

	OnTargetHitComplete _onTargetHit;

	Transform _targetTransform;

	// 最大6つまで表示可能.
	const int _maxDiceCount = 6;

	/// <summary>
	/// Entry k holds the slots for k + 1 dice, so CoPlay indexes it with count - 1.
	/// </summary>
	readonly List<List<Vector3>> _dicePositions = new List<List<Vector3>>() {
		// 1 dice
		new List<Vector3>() {
			new Vector3(0f, 0, 0)
		},

		// 2 dices
		new List<Vector3>() {
			new Vector3(-57f, 0, 0),
			new Vector3(57f, 0, 0)
		},

		// 3 dices
		new List<Vector3>() {
			new Vector3(-57f, -30, 0),
			new Vector3(57f, -30, 0),
			new Vector3(0f, 70, 0),
		},

		// 4 dices
		new List<Vector3>() {
			new Vector3(-57f, -30, 0),
			new Vector3(57f, -30, 0),
			new Vector3(-57f, 86, 0),
			new Vector3(57f, 86, 0)
		},

		// 5 dices
		new List<Vector3>() {
			new Vector3(-57f, -30, 0),
			new Vector3(57f, -30, 0),
			new Vector3(-57f, 86, 0),
			new Vector3(57f, 86, 0),
			new Vector3(0f, 28, 0),
		},

		// 6 dices
		new List<Vector3>() {
			new Vector3(-57f, -30, 0),
			new Vector3(57f, -30, 0),
			new Vector3(-57f, 86, 0),
			new Vector3(57f, 86, 0),
			new Vector3(-57f, 28, 0),
			new Vector3(57f, 28, 0),
		}
	};

	public void Play(int diceCount, Transform target, OnComplete onComplete, OnTargetHitComplete onTargetHit)
	{
		// The clamp applies only to the layout; the number images show the unclamped diceCount, so
		// 9 shows 9 with six dice.
		_diceCount = Math.Min(diceCount, _maxDiceCount);
		_onComplete = onComplete;
		_onTargetHit = onTargetHit;
		_targetTransform = target;

		_lightEffect.alpha = 0;
		_numberImage.SetNumber(diceCount);
		_numberImageLight.SetNumber(diceCount);
		_numberContainer.gameObject.SetActive(false);
		_numberContainer.UpdateWidgets();
		_numberContainer.alpha = 0;
		StartCoroutine(CoPlay());
	}

	System.Collections.IEnumerator CoPlay()
	{
		_diceContainer.SetActive(true);

		// Every die is hidden and reset first, and dice beyond the count stay hidden.
		for (int i = 0; i < _dices.Length; i++) {
			_dices[i].SetActive(false);
			_dices[i].transform.localScale = Vector3.one;

			// なぜか0以下の値があったのでチェック
			if (i < _diceCount) {

				// For example, three dice use (-57,-30), (57,-30) and (0,70).
				Vector3 targetPosition = _dicePositions[_diceCount - 1][i];
				_dices[i].transform.localPosition = targetPosition;

				Vector3 fromPosition = targetPosition;
				// Each die rises from 120 units below its slot, delayed by 0.1 s per index.
				fromPosition.y -= 120;

				//コイン登場の音	
				HOTween.From(_dices[i].transform, 0.25f, new TweenParms()
					.Prop("localPosition", fromPosition)
					.Ease(EaseType.EaseOutBack)
					.Delay(i * 0.1f)
					.OnStart((d) => {
						Singleton<SoundManager>.Instance.PlaySE(SeId.GetDicePopup);
						// The index passed as the OnStart parameter picks the die, so each die
						// becomes visible only when its own delayed tween starts.
						int x = (int)((object[])d.parms)[0];
						_dices[x].SetActive(true);
					}, i)
				);
			}
		}

		// Waits 0.08 s per die before the number appears; for example, 0.24 s for three.
		yield return new WaitForSeconds(_diceCount * 0.08f);

		_numberContainer.gameObject.SetActive(true);
		_numberContainer.ChangeAlpha( 1, 0.1f );
		_numberContainer.transform.localScale = Vector3.zero;
		HOTween.To(_numberContainer.transform, 0.4f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
		);
		_lightEffect.gameObject.SetActive(true);
		_lightEffect.ChangeAlpha( 1, 0.2f );

		yield return new WaitForSeconds(0.6f);
		
		_lightEffect.ChangeAlpha( 0, 0.2f );
		yield return new WaitForSeconds(0.2f);
		_lightEffect.gameObject.SetActive(false);
		_numberContainer.ChangeAlpha( 0, 0.1f );
		
		//サイコロをホームボタンに投げる動きを統一

		float diceMotionTime = 0.2f;

		List<Tweener> tweeners = new List<Tweener>();

		// The tweens below move the world-space position, so the target is taken in world space
		// with a small offset.
		var _targetVector = _targetTransform.position + new Vector3(-0.01f, 0.01f, 0);

		for (int i = 0; i <_diceCount; i++) {

			//コインゲット音
			tweeners.Add(HOTween.To(_dices[i].transform, diceMotionTime, new TweenParms()
				.Prop("position", _targetVector)
				.Prop("localScale", new Vector3(0.5f, 0.5f, 0.5f))
				.Ease(EaseType.EaseInCubic)
				.Delay(i * 0.1f)
				.OnComplete(() => { 
					Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem);
				})
			));
		}

		//アイテムゲットのプレート出す
		if (_onComplete != null) {
			// This fires while the dice are still in flight, and it is cleared so it runs once per
			// Play.
			_onComplete();
			_onComplete = null;
		}


		// Waits on the tweens in index order. Because the delays grow with the index, each die is
		// hidden and reported with a running count of 1, 2, 3 and so on as it lands.
		for (int i = 0; i < tweeners.Count; i++) {
			while (tweeners[i].isComplete == false) {
				yield return null;
			}
			_dices[i].SetActive(false);
			if (_onTargetHit != null) {
				_onTargetHit(i + 1);
			}
		}

		_diceContainer.SetActive(false);
		// With the count zero or less, no die is shown or thrown, and the sequence still ends
		// here.
		_targetTransform = null;

	}

}
