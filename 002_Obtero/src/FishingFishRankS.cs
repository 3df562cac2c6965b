/*
 * Plays the rank S fish's actions through legacy Animation clips: bouncing up, opening its mouth,
 * and eating with either a success or a failure ending. Each public call stores one completion
 * callback in _onComplete, stops all running coroutines and starts a single coroutine. That
 * coroutine plays a clip, polls isPlaying each frame and then invokes the callback. A new call
 * therefore replaces the previous callback and cancels the earlier sequence before that callback
 * can fire. The failure ending chains into an escape clip, which hides the fish before the
 * callback runs.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using System.Collections;
using UnityEngine;

/// <summary>
/// 超レア演出中の魚の見た目/アクション。
/// </summary>
// It carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class FishingFishRankS : BaseScript
{
	[SerializeField]
	private UISprite _sprite;

	/// <summary>
	/// 魚の位置同期を合わせる用のTransform。
	/// </summary>
	[SerializeField]
	private Transform _container;

	/// <summary>
	/// 浮遊時の飛沫パーティクル。
	/// </summary>
	[SerializeField]
	private ParticleSystem _sprashFall;

	/// <summary>
	/// 釣りゲージが尽きるまでに餌食いチャージを満たせず、ゲームをクリアできなかった時の演出ステージのUIを参照させておく
	/// </summary>
	[SerializeField]
	private MotionObject _explanation;

	private Tweener _tweener;

	private FishingController _fishingController;

	private OnCompleteDelegate _onComplete;

	public delegate void OnCompleteDelegate();

	public Transform fishTransform
	{
		get
		{
			return _container;
		}
	}

	public override void Awake()
	{
		// Base initialisation runs before the sprite is added to the bubble object, which Setup
		// then looks up by type.
		base.Awake();
		// The speech bubble carried its sprite, as the scene file held it.
		_explanation.gameObject.AddComponent<UISprite>();
	}

	public void Setup(FishingAvatarPosition avatarPosition, FishingController controller)
	{
		// The fish is drawn one step above the avatar's fish depth and the bubble one step above
		// the fish: a fishDepth of 10 gives 11 and 12.
		_sprite.depth = avatarPosition.fishDepth + 1;
		_explanation.GetComponent<UISprite>().depth = _sprite.depth + 1;
		// The controller is only read by the success ending, for its line effect, so Setup must
		// run before Eat(true).
		_fishingController = controller;
	}

	/// <summary>
	/// 魚が釣られた演出。
	/// </summary>
	public void Bounce(OnCompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;
		var state = FishingLogic.GetState();
		// Passes the current state's challenge fish data to the sprite's Show call before the
		// bounce starts.
		_sprite.Show(state.challengeFishData, true);

		// Cancels any running clip sequence so its callback cannot fire after this one has been
		// stored.
		StopAllCoroutines();
		StartCoroutine(CoBounce());
	}

	private IEnumerator CoBounce()
	{
		_container.gameObject.SetActive(true);

		Animation anim = GetComponent<Animation>();
		anim.Play("FishingRankSBounce");

		Singleton<SoundManager>.Instance.PlaySE(SeId.FishingFished);

		_sprashFall.Play();
		// The splash runs for a fixed second, whatever the clip's length. The loop below then
		// waits for the rest of the clip.
		yield return new WaitForSeconds(1);
		_sprashFall.Stop();

		while (anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if (_onComplete != null)
		{
			_onComplete();
		}
	}

	/// <summary>
	/// 魚の表情を餌を食べる準備が完了して、口を開けた状態に動かす
	/// </summary>
	public void Open(OnCompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;
		StopAllCoroutines();
		StartCoroutine(CoOpen());
	}

	private IEnumerator CoOpen()
	{
		Animation anim = GetComponent<Animation>();
		anim.Play("FishingRankSMouseOpen");

		// Animationの完了待ち。
		while (anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if (_onComplete != null)
		{
			_onComplete();
		}
	}

	/// <summary>
	/// 餌を食べようとする魚の演出
	/// </summary>
	/// <param name="success">ゲームに成功して、ゲームの達成・料理の完成を伝える時はtrue　ゲームの失敗を伝える時はfalse</param>
	public void Eat(bool success = true, OnCompleteDelegate onComplete = null)
	{
		_onComplete = onComplete;

		StopAllCoroutines();
		if (success)
		{
			StartCoroutine(CoEatSuccess());
		}
		else
		{
			StartCoroutine(CoEatFail());
		}
	}

	private IEnumerator CoEatSuccess()
	{
		// 成功演出の際にカメラをShakeさせるので座標を移動させる
		_container.transform.localPosition = new Vector3(43f, 40f, 0f);
		// スプライトは「料理完成時の魚」に切り替わる
		_sprite.spriteName = "fish";

		Animation anim = GetComponent<Animation>();
		anim.Play("FishingRankSMouseClose");

		// The camera shake and the success sound start together with the close clip, and the line
		// effect is shown until that clip ends.
		Singleton<CameraManager>.Instance.Shake(40, null, 0.1f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.EatSuccess);

		// 達成演出が終わるまで闘志演出を表示させる
		_fishingController.lineEffect.gameObject.SetActive(true);

		// Animationの完了待ち。
		while (anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		_fishingController.lineEffect.gameObject.SetActive(false);
		if (_onComplete != null)
		{
			_onComplete();
		}
	}
	/// <summary>
	/// Failure ending: the mouth closes while the bubble is shown and shaken, the camera shakes,
	/// the loop sound stops and the failure sound plays. After the clip, the bubble is hidden and a
	/// half-second pause follows, then the escape runs. Only the escape invokes _onComplete, so the
	/// caller is notified at the very end.
	/// </summary>
	private IEnumerator CoEatFail()
	{
		//他の演出への影響がないようにスプライトを切り替える
		_sprite.spriteName = "fish";

		Animation anim = GetComponent<Animation>();
		anim.Play("FishingRankSMouseClose");

		// 「だめだ貪欲さが足りなかった」の吹き出しを表示させる
		_explanation.gameObject.SetActive(true);
		_explanation.Setup();
		_explanation.Shake(20, null, 0.1f);

		Singleton<CameraManager>.Instance.Shake(40, null, 0.1f);
		// The looping sound is stopped before the failure sound plays.
		Singleton<SoundManager>.Instance.StopLoopSE();
		Singleton<SoundManager>.Instance.PlaySE(SeId.EatFail);

		// Animationの完了待ち。
		while (anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		// 「だめだ貪欲さが足りなかった」の吹き出しが終わったら、非表示にする
		_explanation.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		// 一連のゲーム演出が終わったら魚は画面から逃げる
		yield return StartCoroutine(CoEscape());
	}

	/// <summary>
	/// Plays the escape clip, then hides the container so the fish is gone before the stored
	/// callback runs.
	/// </summary>
	private IEnumerator CoEscape()
	{
		//他の演出への影響がないようにスプライトを切り替える
		_sprite.spriteName = "fish";

		Animation anim = GetComponent<Animation>();
		anim.Play("FishingRankSEscape");

		// Animationの完了待ち。
		while (anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		_container.gameObject.SetActive(false);

		if (_onComplete != null)
		{
			_onComplete();
		}
	}

	public void Reset()
	{
		// Reset only hides the container. The sprite name and position set by the eating paths are
		// left as they are.
		_container.gameObject.SetActive(false);
	}
}
