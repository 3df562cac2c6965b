/*
 * Base behaviour for the fish that surfaces once a catch is chosen. Setup sets the draw depths.
 * Fished stores the rank, shows the fish and asks the overridable FishSetting for a bounce point,
 * then a coroutine tweens the fish up to that point and starts a slow drift above it. Every tween
 * is kept in _tweener so Reset can kill whichever one is running and return the fish to the
 * origin. Throw, CoThrow and Hit are empty hooks for subclasses.
 */
using Holoville.HOTween;
using Obtero;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

/// <summary>
/// 魚の挙動制御。
/// </summary>
public class FishingFish : MonoBehaviour
{
	[SerializeField]
	protected UISprite _fishSprite;

	/// <summary>
	/// 浮遊時の飛沫パーティクル。
	/// </summary>
	[SerializeField]
	protected ParticleSystem _sprashFishedLow;

	/// <summary>
	/// 浮遊時の飛沫パーティクル。
	/// </summary>
	[SerializeField]
	private ParticleSystem _sprashFall;

	/// <summary>
	/// Spritアニメーション。
	/// </summary>
	[SerializeField]
	private SpriteAnimationObject _sprash;

	/// <summary>
	/// 魚の位置同期を合わせる用のTransform。
	/// UI要素の制御だと調整や制御が手間なのでTransformコントロールします。
	/// </summary>
	[SerializeField]
	protected Transform _fishTransform;

	protected Tweener _tweener;

	protected FishLargeData.Rank _currentRank;

	public Transform fishTransform
	{
		get
		{
			return _fishTransform;
		}
	}

	public virtual void Setup(int fishDepth, UIWidget sprashDepth)
	{
		_fishSprite.depth = fishDepth;
		// Points the low splash's adjuster at the given widget. Adjuster returns the component
		// already on the splash object, or adds one only when none is there, so repeated Setup
		// calls reuse it.
		Adjuster(_sprashFishedLow).targetWidget = sprashDepth;
	}

	/// <summary>
	/// The splash's render queue adjuster, which its object carried as the scene file held it.
	/// </summary>
	protected static RenderQueueAdjuster Adjuster(ParticleSystem sprash)
	{
		RenderQueueAdjuster adjuster = sprash.gameObject.GetComponent<RenderQueueAdjuster>();
		return adjuster != null ? adjuster : sprash.gameObject.AddComponent<RenderQueueAdjuster>();
	}

	/// <summary>
	/// 釣り糸を垂らす。
	/// </summary>
	public virtual Coroutine Throw()
	{
		return StartCoroutine(CoThrow());
	}

	protected virtual IEnumerator CoThrow()
	{
		yield return null;
	}

	/// <summary>
	/// 魚の反応。
	/// </summary>
	public virtual void Hit()
	{
	}

	/// <summary>
	/// 魚が選ばれたので釣り糸を近づける。
	/// </summary>
	public virtual void Fished(FishLargeData fishData)
	{
		_currentRank = fishData.rank;
		_fishTransform.gameObject.SetActive(true);
		Vector3 bouncePoint = FishSetting(fishData);
		// The rank has to be stored before the coroutine starts, because CoFished reads
		// _currentRank to pick its tween.
		StartCoroutine(CoFished(bouncePoint));
	}

	protected virtual Vector3 FishSetting(FishLargeData fishData)
	{
		return Vector3.one;
	}

	private IEnumerator CoFished(Vector3 bouncePoint)
	{
		// The fish starts at a fifth of the bounce point, so a point of (0, 100, 0) starts it at
		// (0, 20, 0), and the 0.2 second tween lifts it from there.
		_fishTransform.localPosition = bouncePoint * 0.2f;

		_sprashFall.Play();
		_sprash.Play();

		if (_currentRank == FishLargeData.Rank.S)
		{
			// For rank S, each tween step sets the fill from the current height: with y at 20 and
			// a sprite height of 140, the fill is (20 + 50) / 140 = 0.5.
			_tweener = HOTween.To(_fishTransform, 0.2f, new TweenParms()
				.Prop("localPosition", bouncePoint)
				.Ease(EaseType.EaseOutCubic)
				.OnUpdate(() =>
				{
					// Rank.S限定で追加：目がギラギラしてくる
					_fishSprite.fillAmount = (_fishTransform.localPosition.y + 50) / _fishSprite.height;
				}));
		}
		else
		{
			_tweener = HOTween.To(_fishTransform, 0.2f, new TweenParms()
				.Prop("localPosition", bouncePoint)
				.Ease(EaseType.EaseOutCubic));
		}

		// 少し上まで上がる。
		while (!_tweener.isComplete)
		{
			// Polls the tween once per frame, so the drift below only starts after the rise has
			// finished.
			yield return new WaitForEndOfFrame();
		}

		// Rank.S限定で追加：完全に見える状態に移行しておく
		_fishSprite.fillAmount = 1;

		// The next tween replaces _tweener, so a later Reset kills the 3 second drift rather than
		// the finished rise.
		_sprashFall.Stop();

		// 少し上に揺れ浮遊を表現する。
		_tweener = HOTween.To(_fishTransform, 3, new TweenParms()
			.Prop("localPosition", bouncePoint + new Vector3(0, 50, 0))
			.Ease(EaseType.EaseOutSine));
	}

	public void InvisibleFish()
	{
		_fishTransform.gameObject.SetActive(false);
	}

	public virtual void Reset()
	{
		if (_tweener != null)
		{
			_tweener.Kill();
		}
		// Reset only kills the tween and moves the fish back to zero. Hiding the fish is done
		// separately by InvisibleFish.
		_fishTransform.localPosition = Vector3.zero;
	}
}
