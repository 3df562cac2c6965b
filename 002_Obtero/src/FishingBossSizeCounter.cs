/*
 * Animates the boss-size number: it counts from a start value to an end value, plays a scale
 * animation, and can mark a new record. Play starts a coroutine that keeps isCounting and
 * isPlaying true until the whole count-and-scale sequence ends. Complete cuts that short and snaps
 * everything to the end state. Setup must come first, because Play and PlayNewSizeEffect read the
 * Param it stores.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

public class FishingBossSizeCounter : BaseScript
{
	public class Param
	{
		public float startNumber;

		public float endNumber;

		public bool isNewSize;

		public Param(float startNumber, float endNumber, bool isNewSize)
		{
			this.startNumber = startNumber;
			this.endNumber = endNumber;
			this.isNewSize = isNewSize;
		}
	}

	[SerializeField]
	private FixedNumberTween _countUpNumber;

	[SerializeField]
	private Animation _scaleAnimation;

	[SerializeField]
	private StampAnimation _newIcon;

	[SerializeField]
	private Color _normalColor;

	[SerializeField]
	private Color _newColor;

	private FishingBossSizeCounter.Param _param;

	private GameObject _numberEffect;

	private Coroutine _playCoroutine;

	public bool isCounting
	{
		get;
		private set;
	}

	public bool isPlaying
	{
		get;
		private set;
	}

	public void Setup(float startNumber, float endNumber, bool isNewSize)
	{
		this._param = new FishingBossSizeCounter.Param(startNumber, endNumber, isNewSize);
		// Resets the display to the start value using the "0.00" number format.
		this._countUpNumber.Setup(startNumber, "0.00", "\\.");
		this._countUpNumber.SetColor(this._normalColor);
		this._newIcon.Setup();
		this._newIcon.gameObject.SetActive(false);
		this._scaleAnimation.transform.localScale = Vector3.one;
	}

	public void Play(float time)
	{
		this.isCounting = true;
		this.isPlaying = true;
		this._playCoroutine = base.StartCoroutine(this.CoPlay(time));
	}

	/// <summary>
	/// The timing is the count time, then 0.2 s, then the scale animation until it stops, then 0.3
	/// s.
	/// </summary>
	private IEnumerator CoPlay(float time)
	{
		this._countUpNumber.Play(this._param.endNumber, time);
		yield return new WaitForSeconds(time);
		yield return new WaitForSeconds(0.2f);
		this._scaleAnimation.Play();
		while (this._scaleAnimation.isPlaying)
		{
			yield return 0;
		}
		yield return new WaitForSeconds(0.3f);
		this.OnCompleteAnimation();
		yield break;
	}

	/// <summary>
	/// Does nothing unless the size is new. When immediate, the icon is shown at full scale instead
	/// of stamped.
	/// </summary>
	public void PlayNewSizeEffect(bool isShowImmediate = false)
	{
		if (this._param.isNewSize)
		{
			this._newIcon.gameObject.SetActive(true);
			if (isShowImmediate)
			{
				this._newIcon.transform.localScale = Vector3.one;
			}
			else
			{
				this._newIcon.Play();
			}
		}
	}

	/// <summary>
	/// For a new size, the number is tinted and cloned in place, and each of the clone's active
	/// widgets is moved one depth lower. The clone then fades to 0 and grows to 1.7 scale over 0.3
	/// s before being destroyed.
	/// </summary>
	private void PlayNumberEffect()
	{
		Singleton<SoundManager>.Instance.PlaySE(SeId.ExpUpComplete, 0);
		if (this._param.isNewSize)
		{
			this._countUpNumber.SetColor(this._newColor);
			this._numberEffect = UnityEngine.Object.Instantiate<GameObject>(this._countUpNumber.gameObject);
			Transform transform = this._numberEffect.transform;
			transform.parent = this._countUpNumber.transform.parent;
			transform.localScale = this._countUpNumber.transform.localScale;
			transform.localPosition = this._countUpNumber.transform.localPosition;
			UIWidget[] activeComponentsInChildren = Beltelio.Util.ObjectUtil.GetActiveComponentsInChildren<UIWidget>(this._numberEffect);
			for (int i = 0; i < activeComponentsInChildren.Length; i++)
			{
				UIWidget uIWidget = activeComponentsInChildren[i];
				uIWidget.depth--;
			}
			ColorObject colorObject = this._numberEffect.AddComponent<ColorObject>();
			colorObject.UpdateWidgets();
			colorObject.ChangeAlpha(0f, 0.3f, null, EaseType.EaseOutSine);
			Vector3 targetScale = new Vector3(1.7f, 1.7f, 1f);
			HOTween.To(transform, 0.3f, new TweenParms().Prop("localScale", targetScale).Ease(EaseType.EaseOutSine).OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.OnCompleteNumberEffect)));
		}
	}

	private void OnCompleteNumberEffect()
	{
		if (this._numberEffect != null)
		{
			HOTween.Kill(this._numberEffect.transform);
			UnityEngine.Object.Destroy(this._numberEffect);
		}
	}

	/// <summary>
	/// Stops the play coroutine and snaps the count, icon and scale to their end state. The null
	/// check lets Complete run even before Setup. The flags end false either way.
	/// </summary>
	public void Complete()
	{
		if (this._playCoroutine != null)
		{
			base.StopCoroutine(this._playCoroutine);
			this._playCoroutine = null;
		}
		this._countUpNumber.Complete();
		this._newIcon.Complete();
		this._scaleAnimation.Stop();
		this._scaleAnimation.transform.localScale = Vector3.one;
		this.OnCompleteNumberEffect();
		if (this._param != null)
		{
			this._countUpNumber.number = this._param.endNumber;
			this._newIcon.gameObject.SetActive(this._param.isNewSize);
		}
		this.OnCompleteAnimation();
	}

	private void OnCompleteAnimation()
	{
		this.isPlaying = false;
		this.isCounting = false;
	}
}
