/*
 * Animates a card-obtained popup. Init hides the card and fades both overlays out. Play restores
 * the card's stored start position and scale, fills its sprite and label from the item data, then
 * runs a coroutine. The coroutine lifts the card, drops it back while scaling to one, fades the
 * explanation and light overlays in and out, and fires the jump callback. FlyToTarget depends on
 * Play having run first, because it tweens toward the target Transform that Play stored, halves
 * the scale and hides the card before calling its own callback.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;

public class PracticeCardGetCard : BaseScript {
	
	public delegate void OnComplete ();
	
	[SerializeField] UISprite _sprite;
	[SerializeField] UILabel _label;
	[SerializeField] ColorObject _explanationContainer;
	[SerializeField] ColorObject _lightContainer;
	[SerializeField] GameObject _cardContainer;
	
	private int _initDepth;
	private int _changeDepth;

	private Transform _target;
	private OnComplete _onJumpComplete;
	
	private Vector3 _defaultPosition;
	private Vector3 _defaultScale;
	
	 // ======================================
	
	public override void Awake ()
	{
		base.Awake ();
		
		// These are captured once in Awake, so every Play can restart the card from the prefab's
		// layout after FlyToTarget has moved and shrunk it.
		_defaultPosition = _cardContainer.transform.localPosition;
		_defaultScale = _cardContainer.transform.localScale;
	}

	// ======================================
	
	public override void Init ()
	{
		_cardContainer.gameObject.SetActive(false);
		_explanationContainer.alpha = 0;
		_lightContainer.alpha = 0;
	}
	
	// ======================================
	
	public void Play (Obtero.Models.Data.ItemData itemdata, int initDepth, int changeDepth, Transform target, OnComplete onJumpComplete)
	{
		_target = target;
		_onJumpComplete = onJumpComplete;
		
		_initDepth = initDepth;
		_changeDepth = changeDepth;
		
		_sprite.spriteName = SpriteNameUtil.GetCardItemThumbName(itemdata.GetImageNumber());
		// The sprite starts at initDepth and switches to changeDepth only after the first rise
		// finishes, so its draw order changes between the two tweens.
		_sprite.depth = _initDepth;
		_label.text = itemdata.name + "\n已取得";
		_cardContainer.transform.localPosition = _defaultPosition;
		_cardContainer.transform.localScale = _defaultScale;
		_explanationContainer.alpha = 0;
		_lightContainer.alpha = 0;
		
		_cardContainer.gameObject.SetActive(true);
		
		StartCoroutine(CoPlayAnimation());
	}
	
	// ======================================
	
	private IEnumerator CoPlayAnimation ()
	{
		var tweener = Holoville.HOTween.HOTween.To(
			_cardContainer.transform,
			0.2f,
			new Holoville.HOTween.TweenParms()
				.Prop("localPosition", new Vector3(0, 300, 0))
				.Ease(Holoville.HOTween.EaseType.EaseOutCubic)
				);
		
		while (!tweener.isComplete) 
		{
			yield return null;
		}

		// Resumes after this frame has rendered, so the depth change applies from the next frame.
		yield return new WaitForEndOfFrame();
		_sprite.depth = _changeDepth;

		tweener = Holoville.HOTween.HOTween.To(
			_cardContainer.transform,
			0.2f,
			new Holoville.HOTween.TweenParms()
				.Prop("localPosition", new Vector3(0, 80, 0))
				.Prop("localScale", Vector3.one)
				.Ease(Holoville.HOTween.EaseType.EaseOutBack)
				);
		
		while (!tweener.isComplete) 
		{
			yield return null;
		}
		
		_explanationContainer.ChangeAlpha(1, 0.2f);
		_lightContainer.ChangeAlpha(1, 0.2f);
		
		// The overlays stay visible for 1 second, counted from when their 0.2 s fade-ins start.
		// The fade-outs below are not awaited, so the callback fires while they are still running.
		yield return new WaitForSeconds(1f);
		
		_lightContainer.ChangeAlpha(0, 0.2f);
		_explanationContainer.ChangeAlpha(0, 0.2f);
		
		if (_onJumpComplete != null)
		{
			_onJumpComplete();
		}
	}
	
	// ======================================
	
	public void FlyToTarget (OnComplete onComplete)
	{
		// This tween targets world position, unlike the local-position tweens above. The card is
		// deactivated before onComplete runs.
		Holoville.HOTween.HOTween.To(
			_cardContainer.transform,
			0.3f,
			new Holoville.HOTween.TweenParms()
				.Prop("position", _target.position)
				.Prop("localScale", new Vector3(0.5f, 0.5f, 0.5f))
				.Ease(Holoville.HOTween.EaseType.EaseInCubic)
				.OnComplete(() =>
				            {
								_cardContainer.gameObject.SetActive(false);
				            	if (onComplete != null)
								{
									onComplete();
								}
				            })
				);
	}
}
