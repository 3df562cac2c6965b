/*
 * Runs the item use-up roulette: an avatar animation plays around the item thumbnail while a
 * number roulette spins, and Open then stops it on a value and plays the reveal. Setup must come
 * first; it derives the highest roulette value, places the thumbnail at a given transform and
 * resets every part to hidden. Show starts the entrance tweens and the avatar's show. When the
 * avatar calls back, OnShowComplete starts the roulette and an endless pose loop. Open stops this
 * loop through StopAllCoroutines, returns the roulette's current number and leaves the rest of the
 * reveal to CoOpenAnimation, which ends with the completion callback.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using Beltelio.Scene;
using UnityEngine;

public class UsedUpRoulette : BaseScript
{
	[SerializeField]
	private UsedUpAvatarAnimation _usedUpAvatarAnimation = null;
	
	[SerializeField]
	private ItemIcon _itemThumbnail = null;

	[SerializeField]
	private MotionObject _itemThumbnailMotion = null;

	[SerializeField]
	private GameObject _itemThumbnailContainer = null;

	[SerializeField]
	private ParticleSystem _usedUpEffect = null;

	[SerializeField]
	private ParticleSystem _smoke = null;

	[SerializeField]
	private GameObject _lightAnimation = null;

	[SerializeField]
	private MotionObject _rouletteContainer = null;
	
	[SerializeField]
	private RouletteNumber _rouletteNumber = null;
	
	[SerializeField]
	private GameObject _rouletteFlashNumberContainer = null;
	
	[SerializeField]
	private NumberImage _rouletteFlashNumber = null;
	
	[SerializeField]
	private NumberImage _rouletteFlashLightNumber = null;

	[SerializeField]
	private UISprite _rouletteFrame = null;

	[SerializeField]
	private ColorObject _bandColorObject = null;

	/// <summary>
	/// Depth base for the thumbnail; Setup gives the thumbnail _addDepth + 2, which is 42.
	/// </summary>
	private int _addDepth = 40;

	private bool _isBand = false;

	/// <summary>
	/// Captured in Awake so each Show can put the flash number back where the scene placed it.
	/// </summary>
	private Vector3 _defaultRoulettePosition = Vector3.zero;

	/// <summary>
	/// 使用可能な数の最大数
	/// </summary>
	private int _maxNumber = 0;

	private BoxContainer.OnCompleteDelegate _callback = null;

	/// <summary>
	/// Called by OnShowComplete when the avatar's show finishes, before the roulette starts.
	/// </summary>
	private OnComplete _onShowComplete = null;

	public override void Awake()
	{
		base.Awake();

		_defaultRoulettePosition = _rouletteFlashNumberContainer.transform.localPosition;
	}

	/// <summary>
	/// 表示前初期設定
	/// </summary>
	public void Setup(int[] upList, UserGameItemLargeData userGameItem, Transform target, bool isBand)
	{
		// Sorting a copy keeps the caller's order for RouletteNumber.Setup, and the last element
		// of the copy is the largest: {3, 1, 5} gives 5. An empty list fails on index -1.
		int[] targetUpList = new int[upList.Length];
		upList.CopyTo(targetUpList, 0);
		System.Array.Sort(targetUpList);

		_maxNumber = targetUpList[upList.Length - 1];

		// ルーレット数字設定
		_rouletteNumber.Setup(upList, false, _maxNumber);

		// アバターのアニメーション設定
		_usedUpAvatarAnimation.Setup();

		// 奥行
		_itemThumbnail.depth = _addDepth + 2;

		// アイテム
		_itemThumbnail.SetGameItemData(userGameItem, 1);

		_isBand = isBand;

		// 対象位置に配置
		_itemThumbnail.transform.position = target.position;
		_itemThumbnail.transform.localScale = target.localScale;

		// ルーレット位置を初期化
		_rouletteFlashNumberContainer.transform.localScale = Vector3.one;

		_rouletteFlashNumberContainer.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		_rouletteNumber.gameObject.SetActive(false);
		
		// After these lines the container is inactive with alpha 1, ready for CoShowAnimation to
		// scale it in.
		_rouletteContainer.gameObject.SetActive(false);
		_rouletteContainer.alpha = 0.0f;
		_rouletteContainer.gameObject.SetActive(false);
		_rouletteContainer.alpha = 1.0f;

		_bandColorObject.gameObject.SetActive(false);
		_bandColorObject.alpha = 1.0f;

		// GBOなら背景を変更
		if(_isBand == true)
		{
			_rouletteFrame.spriteName = "roulette_frame_band";
		}
		else
		{
			_rouletteFrame.spriteName = "roulette_frame";
		}
		
		// Cancels any coroutine still running from an earlier Show or Open, including the endless
		// CoWaitOpen loop.
		this.StopAllCoroutines();
	}

	/// <summary>
	/// ルーレット表示とアバターのアニメーション開始
	/// </summary>
	public void Show(OnComplete onComplete = null)
	{
		_onShowComplete = onComplete;

		_usedUpAvatarAnimation.gameObject.SetActive(true);

		// OnShowComplete is passed as the avatar's completion callback; the roulette does not
		// start until it runs.
		_usedUpAvatarAnimation.Show(OnShowComplete);

		_itemThumbnailMotion.gameObject.SetActive(true);
		_itemThumbnailMotion.alpha = 1.0f;
		
		_rouletteFlashNumberContainer.transform.localPosition = _defaultRoulettePosition;
		
		StartCoroutine(CoShowAnimation());
	}

	private IEnumerator CoShowAnimation()
	{
		// アイテム移動
		HOTween.To((_itemThumbnail as Component).transform, 0.3f,
							 new TweenParms().Prop("localPosition", Vector3.zero)
								 .Ease(EaseType.EaseInOutSine));
		
		yield return new WaitForSeconds(0.1f);

		_rouletteContainer.gameObject.SetActive(true);

		// Pops in from a tenth of its size; EaseOutBack overshoots slightly past full size before
		// settling.
		_rouletteContainer.transform.localScale = Vector3.one * 0.1f;

		HOTween.To((_rouletteContainer as Component).transform, 0.3f,
							 new TweenParms().Prop("localScale", Vector3.one)
								 .Ease(EaseType.EaseOutBack));
		
		yield return new WaitForSeconds(0.05f);

		// GBOなら下に背景画像表示
		if(_isBand == true)
		{
			_bandColorObject.gameObject.SetActive(true);

			_bandColorObject.transform.localScale = Vector3.one * 0.1f;
			
			HOTween.To((_bandColorObject as Component).transform, 0.3f,
								 new TweenParms().Prop("localScale", Vector3.one)
									 .Ease(EaseType.EaseOutBack));			
		}
	}

	private void OnShowComplete()
	{
		if(_onShowComplete != null)
		{
			_onShowComplete();
		}

		// ルーレット開始
		_rouletteNumber.gameObject.SetActive(true);
		_rouletteNumber.StartRoulette();
		
		StartCoroutine(CoWaitOpen());
	}
	
	private IEnumerator CoWaitOpen()
	{
		_itemThumbnailMotion.transform.localPosition = Vector3.zero;
		_itemThumbnailMotion.Setup();
		
		float waitTime = 0.2f;
		
		int randomNum = 0;
		// Loops until StopAllCoroutines in Open or Setup ends it, changing pose every 0.2 s.
		while(true)
		{
			// Random.Range with ints excludes the upper bound, so the draw is 0 to 4. A repeat of
			// the previous pose moves on by one, so 4 again becomes 0. Since randomNum starts at
			// 0, the first pose is never 0.
			int localRandomNum = Random.Range(0, 5);
			
			// 前回と同じならズラシて番号決定
			randomNum = (localRandomNum == randomNum ? (localRandomNum + 1) % 5 : localRandomNum);
			
			_usedUpAvatarAnimation.UsedUpAnimation(randomNum, _isBand, waitTime);

			// 土煙表示
			UsedUpEffectPlay(randomNum);
			
			// ぶるぶる
			_itemThumbnailMotion.Shake(20.0f, null, 0.1f);
			
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// 土煙エフェクト再生
	/// </summary>
	/// <param name="poseIndex"></param>
	private void UsedUpEffectPlay(int poseIndex)
	{
		// Each pose index has its own dust position; any other index uses pose 4's position.
		switch(poseIndex)
		{
			case 0:
				
				_usedUpEffect.transform.localPosition = new Vector3(98.0f, -6.0f, 0.0f);
				
				break;

			case 1:
				
				_usedUpEffect.transform.localPosition = new Vector3(-97.0f, -46.0f, 0.0f);
				
				break;
				
			case 2:
				
				_usedUpEffect.transform.localPosition = new Vector3(88.0f, -46.0f, 0.0f);
				
				break;
				
			case 3:
				
				_usedUpEffect.transform.localPosition = new Vector3(27.0f, 92.0f, 0.0f);
				
				break;
				
			case 4:
				
				_usedUpEffect.transform.localPosition = new Vector3(-45.0f, 92.0f, 0.0f);
				
				break;
			
			default:
				
				_usedUpEffect.transform.localPosition = new Vector3(-45.0f, 92.0f, 0.0f);
				
				break;
		}
		
		// Clear before Play restarts the effect from empty each time.
		_usedUpEffect.Clear();
		_usedUpEffect.Play();
	}

	/// <summary>
	/// 使用可能数を返す
	/// </summary>
	/// <returns></returns>
	public int Open(BoxContainer.OnCompleteDelegate completeCallback = null)
	{
		// Stopping here ends the CoWaitOpen loop, so avatar poses, dust and shakes stop being
		// scheduled.
		this.StopAllCoroutines();
		
		_callback = completeCallback;

		int currentNumber = _rouletteNumber.currentNumber;

		// 数字の表示
		_rouletteFlashNumber.SetNumber(currentNumber);
		_rouletteFlashLightNumber.SetNumber(currentNumber);
		
		// The top value, _maxNumber from Setup, is drawn in RouletteNumber.maxColor.
		_rouletteFlashNumber.color = (_maxNumber == currentNumber ? RouletteNumber.maxColor : RouletteNumber.normalColor);

		StartCoroutine(CoOpenAnimation());
		
		// Returned at once; the reveal animation and callback finish about 1.0 s later.
		return currentNumber;
	}

	private IEnumerator CoOpenAnimation()
	{
		_rouletteFlashNumberContainer.gameObject.SetActive(true);
		_rouletteFlashNumberContainer.transform.localScale = Vector3.one;
		
		// 数字を表示
		_rouletteNumber.gameObject.SetActive(false);
		
		// 数字のアニメーション
		HOTween.To(_rouletteFlashNumberContainer.transform, 0.05f,
					new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 2.0f)));
		
		
		// 土煙を一度止める
		_usedUpEffect.Clear();
		_usedUpEffect.Stop();
		
		_usedUpAvatarAnimation.gameObject.SetActive(false);
		
		// 虹色ので親を拡大させながら消す
		Animation thumbnailContainerAnimation = _itemThumbnailContainer.GetComponent<Animation>();
		thumbnailContainerAnimation.Play("ThumbnailUsedUpAnimation");
		
		// 煙を立たせる
		_smoke.Clear();
		_smoke.Play();
		
		yield return new WaitForSeconds(0.7f);
		
		// 非表示
		_rouletteContainer.ChangeAlpha(0.0f, 0.3f);
		_bandColorObject.ChangeAlpha(0.0f, 0.3f);
		
		yield return new WaitForSeconds(0.3f);
		
		_rouletteContainer.gameObject.SetActive(false);
		_bandColorObject.gameObject.SetActive(false);
		
		if(_callback != null)
		{
			_callback();
		}
	}
	
	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void Release()
	{
		_usedUpAvatarAnimation.Release();
	}

	public delegate void OnComplete();
}
