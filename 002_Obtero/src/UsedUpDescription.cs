/*
 * Plays the panel that shows an item's count rising from current to change, capped at max. Setup
 * fills the labels and decides whether the capped path is used. ShowDescription then runs a chain
 * of coroutines: it shows the window and the light, waits, and then either goes straight to CoHide
 * or fades the window and plays the MAX text burst first. CoHide fades everything out, waits for
 * the light's hide animation and finally calls the delegate given to Setup.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class UsedUpDescription : BaseScript
{
	[SerializeField]
	private ItemIcon _itemThumbnail = null;

	[SerializeField]
	private MotionObject _itemThumbnailMotion = null;

	[SerializeField]
	private Animation _itemThumbnailContainerAnimation = null;
	
	[SerializeField]
	private ColorObject _windowContainerColor = null;

	[SerializeField]
	private UILabel _currentLabel = null;
	
	[SerializeField]
	private UILabel _changeLabel = null;
	
	[SerializeField]
	private GameObject _lightContainer = null;
	
	[SerializeField]
	private MotionObject _maxTextMotion = null;
	
	[SerializeField]
	private AirBurstEffect _airBurst = null;

	[SerializeField]
	private UILabel _descriptionLabel = null;

	/// <summary>
	/// Set by Setup; it selects the MAX branch in CoShowDescription and decides which object CoHide
	/// fades.
	/// </summary>
	private bool _isMax = false;

	private Transform _lightContainerTransform = null;

	private Animation _lightContainerAnimation = null;
	
	private Transform _itemThumbnailTransform = null;

	private OnDescriptionDelegate _callback = null;

	public override void Awake()
	{
		base.Awake();

		_descriptionLabel.text = Localization.instance.Get("used_up_description");

		_lightContainerTransform = _lightContainer.GetComponent<Transform>();
		_lightContainerAnimation = _lightContainer.GetComponent<Animation>();
		_itemThumbnailTransform = _itemThumbnail.GetComponent<Transform>();
	}

	public override void Init()
	{
		base.Init();

		_windowContainerColor.gameObject.SetActive(false);
		_windowContainerColor.alpha = 0.0f;
		_lightContainer.gameObject.SetActive(false);

		_maxTextMotion.gameObject.SetActive(false);
		
		_airBurst.gameObject.SetActive(false);
	}

	public void Setup(int current, int change, int max, bool hasSkill, OnDescriptionDelegate callback)
	{
		_callback = callback;

		_currentLabel.text = current.ToString();
		// A change at or above max is shown as max and takes the MAX path. For example, change 7
		// with max 5 shows 5, and a change equal to max also counts as MAX.
		if(max <= change)
		{
			_changeLabel.text = max.ToString();
			_isMax = true;
		}
		else
		{
			_changeLabel.text = change.ToString();
			_isMax = false;
		}
	}

	public void ShowDescription()
	{
		StartCoroutine(CoShowDescription());
	}
	
	private IEnumerator CoShowDescription()
	{
		// ウィンドウを表示
		_windowContainerColor.gameObject.SetActive(true);

		_windowContainerColor.ChangeAlpha(1.0f, 0.3f);

		// アイテム移動
		HOTween.To((_itemThumbnail as Component).transform, 0.4f,
			new TweenParms().Prop("localPosition", Vector3.zero)
				.Ease(EaseType.EaseInOutSine));
		
		// The light starts 0.1 s after the window fade and the thumbnail move begin, while those
		// tweens are still running.
		yield return new WaitForSeconds(0.1f);

		// 光効果+音
		_lightContainer.gameObject.SetActive(true);
		_lightContainerAnimation.Play("LightShowAnimation");

		Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem);

		// Holds the revealed state for 1.2 s before hiding or showing MAX.
		yield return new WaitForSeconds(1.2f);
		
		// MAXは別で表示
		if(_isMax == true)
		{
			StartCoroutine(CoHideThenShowMax());
		}
		else
		{
			StartCoroutine(CoHide());
		}
	}

	private IEnumerator CoHideThenShowMax()
	{
		_windowContainerColor.ChangeAlpha(0.0f, 0.3f);
		
		yield return new WaitForSeconds(0.3f);
		
		_windowContainerColor.gameObject.SetActive(false);
		
		ShowMax();
	}

	public void ShowMax()
	{
		StartCoroutine(CoShowMax());
	}

	private IEnumerator CoShowMax()
	{
		yield return new WaitForSeconds(0.1f);

		// The MAX text starts at double size and shrinks to normal in 0.1 s. The loop below waits
		// on that tween before the burst and shake start.
		_maxTextMotion.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		_maxTextMotion.gameObject.SetActive(true);
		_maxTextMotion.alpha = 1.0f;

		Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlup);

		Tweener tweener = HOTween.To((_maxTextMotion as Component).transform, 0.1f,
							 new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f))
								 .Ease(EaseType.EaseInCubic));

		while(tweener.isComplete == false)
		{
			yield return new WaitForEndOfFrame();
		}

		_itemThumbnailContainerAnimation.Play("ThumbnailMaxAnimation");
		
		_airBurst.gameObject.SetActive(true);
		_airBurst.Play();

		_maxTextMotion.Setup();
		_maxTextMotion.Shake(20.0f, null, 0.1f);

		yield return new WaitForSeconds(1.5f);

		StartCoroutine(CoHide());
	}

	private IEnumerator CoHide()
	{
		if(_isMax == true)
		{
			_maxTextMotion.ChangeAlpha(0.0f, 0.3f);
		}
		else
		{
			_windowContainerColor.ChangeAlpha(0.0f, 0.3f);			
		}

		_itemThumbnailMotion.ChangeAlpha(0.0f, 0.3f);
		
		yield return new WaitForSeconds(0.3f);
		
		_windowContainerColor.gameObject.SetActive(false);
		_maxTextMotion.gameObject.SetActive(false);
		_itemThumbnailMotion.gameObject.SetActive(false);

		_lightContainerAnimation.Play("LightHideAnimation");
		
		// Polls each frame until the hide animation ends, so the light is disabled and the
		// callback fires only afterwards.
		while(_lightContainerAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		_lightContainer.gameObject.SetActive(false);
		
		// コールバック
		if(_callback != null)
		{
			_callback();
		}
	}

	void LateUpdate()
	{
		// While the light is shown it is moved onto the thumbnail every frame, so it follows the
		// thumbnail's tween.
		if(_lightContainer.gameObject.activeSelf == true)
		{
			_lightContainerTransform.position = _itemThumbnailTransform.position;
		}
	}

	public delegate void OnDescriptionDelegate();
}
