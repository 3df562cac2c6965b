/*
 * Plays a fixed item-reward effect for the tutorial. Play stores the callback, resets every part
 * and starts a coroutine. After 0.2 seconds the coroutine fires an impact with a shake and a sound
 * and blooms the light. It then fades the item in with shine and spark particles, holds, and fades
 * everything out. The callback is called about 2.55 seconds after start.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using System.Collections;
using UnityEngine;

public class TutorialGetItemAnimation : BaseGameAnimation
{
	public delegate void OnComplete();

	[SerializeField]
	private UISprite _itemSprite;

	[SerializeField]
	private ColorObject _lightEffect;

	[SerializeField]
	private ParticleSystem _shine;

	[SerializeField]
	private ParticleSystem _spark;

	[SerializeField]
	private ParticleSystem _impact;

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private ColorObject _itemContainer;

	[SerializeField]
	private MotionObject _base;

	private OnComplete _onComplete;

	private void InitAnimation()
	{
		this._lightEffect.gameObject.SetActive(value: false);
		this._lightEffect.alpha = 0f;
		this._lightEffect.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		this._shine.gameObject.SetActive(value: false);
		this._shine.Clear();
		this._spark.gameObject.SetActive(value: false);
		this._spark.Clear();
		this._impact.gameObject.SetActive(value: false);
		this._impact.Clear();
		this._base.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		this._itemContainer.gameObject.SetActive(value: false);
		this._itemContainer.alpha = 0f;
		// The icon always shows the master-data game item with id 31999.
		this._itemIcon.SetGameItemData(MasterDataManager.GetGameItem(31999L));
	}

	public void Play(OnComplete completeCallback)
	{
		this._onComplete = completeCallback;
		this.InitAnimation();
		// The container is active but still at alpha 0 from the reset, so it stays invisible until
		// its fade-in.
		this._itemContainer.gameObject.SetActive(value: true);
		// Unlike GoodsGetAnimation, this does not activate its own object, so Play needs the
		// object already active for the coroutine to start.
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.1f);
		this._impact.gameObject.SetActive(value: true);
		this._impact.Play();
		this._base.Shake(20f, null, 0.1f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.FacilityLvlup);
		this._lightEffect.gameObject.SetActive(value: true);
		this._lightEffect.ChangeAlpha(1f, 0.5f);
		// The light grows from 0.2 to 1.2 while it fades in over 0.5 seconds.
		HOTween.To(this._lightEffect.gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1f)).Ease(EaseType.EaseOutCubic));
		yield return new WaitForSeconds(0.15f);
		this._itemContainer.gameObject.SetActive(value: true);
		this._itemContainer.ChangeAlpha(1f, 0.3f);
		this._shine.gameObject.SetActive(value: true);
		this._shine.Play();
		this._spark.gameObject.SetActive(value: true);
		this._spark.Play();
		// A 0.3-second wait for the fade-in, followed by a 1.5-second hold.
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(1.5f);
		this._lightEffect.ChangeAlpha(0f, 0.2f);
		this._itemContainer.ChangeAlpha(0f, 0.2f);
		yield return new WaitForSeconds(0.2f);
		this._spark.gameObject.SetActive(value: false);
		this._shine.gameObject.SetActive(value: false);
		this._lightEffect.gameObject.SetActive(value: false);
		this._itemContainer.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(0.2f);
		// Runs after a final 0.2-second pause once all parts are hidden, and fires once.
		if (this._onComplete != null)
		{
			this._onComplete();
			this._onComplete = null;
		}
	}
}
