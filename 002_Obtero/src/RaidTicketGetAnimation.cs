/*
 * Plays a timed reveal of a gained item with its got and total amounts. PlayAnimation resets every
 * element through InitAnimation, stores the callbacks and light-pole flag, fills in the name and
 * amounts, starts the image load, then restarts the CoPlayAnimation coroutine by name. The
 * coroutine can run a light pole and light ball intro, then fades and pops in the image and light.
 * It calls the show-complete callback, plays shine and spark, holds, fades out and ends in
 * AnimationComplete. AnimationComplete clears isPlaying, hides the object and runs the completion
 * callback once.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;

public class RaidTicketGetAnimation : BaseGameAnimation {
  public delegate void OnComplete();

  public delegate void OnHit();

  [SerializeField]
  private UISprite _itemImage;

  [SerializeField]
  private UILabel _itemName;

  [SerializeField]
  private NumberImage _gotAmount;

  [SerializeField]
  private NumberImage _totalAmount;

  [SerializeField]
  private ColorObject _itemImageRoot;

  [SerializeField]
  private ColorObject _itemInfoRoot;

  [SerializeField]
  private ColorObject _lightEffect;

  [SerializeField]
  private ParticleSystem _shine;

  [SerializeField]
  private ParticleSystem _spark;

  [SerializeField]
  private GameObject _lightPole;

  [SerializeField]
  private ParticleSystem _selection;

  [SerializeField]
  private MotionObject _lightball;

  [SerializeField]
  private UISprite _shield;

  [SerializeField]
  private UIAtlas _commonAtlas;
  
  /// <summary>
  /// True from PlayAnimation until AnimationComplete runs at the end of the coroutine.
  /// </summary>
  public bool isPlaying {
    get;
    private set;
  }
  
  //Init---------------------------------
  private void InitAnimation() {
    // Returns every element to its starting state, so a replay that interrupts a running one
    // starts clean.
    _itemImage.gameObject.SetActive(false);
    _itemImage.transform.localScale = Vector3.one;
    _itemImage.transform.localPosition = Vector3.zero;
    
    _itemImageRoot.alpha = 0f;
    
    _lightEffect.gameObject.SetActive(false);
    _lightEffect.alpha = 0f;
    _lightEffect.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    
    _itemInfoRoot.gameObject.SetActive(false);
    _itemInfoRoot.alpha = 0f;
    
    _shine.gameObject.SetActive(false);
    _shine.Clear();
    _spark.gameObject.SetActive(false);
    _spark.Clear();
    _selection.gameObject.SetActive(false);
    _selection.Clear();
    _lightPole.SetActive(false);
    _lightball.gameObject.SetActive(false);
    // The light ball starts at 5x and the intro later tweens it to 2x.
    _lightball.transform.localScale = new Vector3(5f, 5f, 1f);
  }
  
  /// <summary>
  /// Called once, when the image has settled and shine starts, then nulled.
  /// </summary>
  private OnComplete _onShowComplete;
  
  private OnComplete _onComplete;

  private bool _showLightPole;
  
  //Play---------------------------------
  public void PlayAnimation(ItemData item, int gotAmount, int totalAmount, OnComplete onShowComplete = null, OnComplete completeCallback = null, bool showLightPole = false) {
    // The object is activated before the coroutine starts, because Unity does not start coroutines
    // on inactive objects.
    isPlaying = true;
    gameObject.SetActive(true);
    InitAnimation();
    
    _onShowComplete = onShowComplete;
    _onComplete = completeCallback;
    _showLightPole = showLightPole;
    
    _gotAmount.number = gotAmount;
    _totalAmount.number = totalAmount;

    // The item name is passed as argument 0 of the localized format string.
    string format = Localization.instance.Get("practice_goods_getted");
    _itemName.text = string.Format(format, item.name);
    
    // The image loads asynchronously. If the load fails or the sprite ended up disabled, an error
    // sprite from the common atlas is shown instead.
    _itemImage.Show(item).OnCompleted(( Operation op ) => {
      if ( !op.Success || !_itemImage.enabled ) {
        _itemImage.enabled = true;
        _itemImage.atlas = _commonAtlas;
        _itemImage.spriteName = "good_img_error";
      }
    });

    // Starting by name lets the same-named StopCoroutine cancel a run in progress, so a second
    // PlayAnimation restarts the sequence instead of running two at once.
    StopCoroutine("CoPlayAnimation");
    StartCoroutine("CoPlayAnimation");
  }
  
  private IEnumerator CoPlayAnimation() {
    // The image starts at 0.2 scale, pops to 2x and then settles to 1x.
    _itemImage.transform.localScale = new Vector3(0.2f, 0.2f, 1f);

    // The optional intro adds 0.06 + 0.3 + 0.5 + 0.1 = 0.96 seconds: pole, particles and sound
    // first, then the light ball rises from y -900 to centre, then it grows to 2x.
    if (_showLightPole) {
      _lightball.transform.localPosition = new Vector3(0f, -900f, 0f);

      yield return new WaitForSeconds(0.06f);
      _lightPole.SetActive(true);
      _selection.gameObject.SetActive(true);
      _selection.Play();
      SoundManager.Instance.PlaySEByEffect(SeId.GameSkillUp, 0, EffectSESourceIndex.Index1, 3f);

      yield return new WaitForSeconds(0.3f);
      SoundManager.Instance.PlaySE(SeId.GetCoinS);
      _lightball.gameObject.SetActive(true);
      HOTween.To(_lightball.gameObject.transform, 0.25f, new TweenParms()
        .Prop("localPosition", Vector3.zero)
        .Ease(EaseType.EaseOutBack));
        
      yield return new WaitForSeconds(0.5f);
      HOTween.To(_lightball.gameObject.transform, 0.2f, new TweenParms()
        .Prop("localScale", new Vector3(2f, 2f, 1f))
        .Ease(EaseType.EaseOutBack));
        
      yield return new WaitForSeconds(0.1f);
    }
    
    // The 0.5s fade-ins overlap the scale tweens that follow.
    _itemImage.gameObject.SetActive(true);
    _itemImageRoot.ChangeAlpha(1f, 0.5f);
    _lightEffect.gameObject.SetActive(true);
    _lightEffect.ChangeAlpha(1f, 0.5f);

    yield return new WaitForSeconds(0.1f);
    // Light and image grow to 2x over 0.15s, and the shrink tweens start 0.1s later, before this
    // pair has finished.
    HOTween.To(_lightEffect.gameObject.transform, 0.15f, new TweenParms()
    .Prop("localScale", new Vector3(2, 2, 1f))
    .Ease(EaseType.EaseOutCubic));
    
    HOTween.To(_itemImage.gameObject.transform, 0.15f, new TweenParms()
    .Prop("localScale", new Vector3(2, 2, 1f))
    .Ease(EaseType.EaseOutCubic));

    yield return new WaitForSeconds(0.1f);
    // Hidden whether or not the intro showed it.
    _lightball.gameObject.SetActive(false);
    HOTween.To(_lightEffect.gameObject.transform, 0.15f, new TweenParms()
    .Prop("localScale", new Vector3(1.35f, 1.35f, 1f))
    .Ease(EaseType.EaseInSine));
    
    HOTween.To(_itemImage.gameObject.transform, 0.15f, new TweenParms()
    .Prop("localScale", Vector3.one)
    .Ease(EaseType.EaseInSine));
    
    _itemInfoRoot.gameObject.SetActive(true);
    _itemInfoRoot.ChangeAlpha(1f, 0.2f);

    yield return new WaitForSeconds(0.15f);   
    // Plays the default clip of an Animation component that is expected on the image root.
    _itemImageRoot.GetComponent<Animation>().Play();

    // Without the intro, this fires 0.1 + 0.1 + 0.15 = 0.35s after the coroutine starts.
    if (_onShowComplete != null) {
      _onShowComplete();
      _onShowComplete = null;
    }
    
    _shine.gameObject.SetActive(true);
    _shine.Play();
    _spark.gameObject.SetActive(true);
    _spark.Play();
    
    // Hold time with the item fully shown before fading out.
    yield return new WaitForSeconds(1.8f);    

    // The 0.2s fades match the following wait, so the objects deactivate only after they are
    // transparent.
    _lightEffect.ChangeAlpha(0, 0.2f);
    _itemInfoRoot.ChangeAlpha(0, 0.2f);

    yield return new WaitForSeconds(0.2f);
    _spark.gameObject.SetActive(false);
    _shine.gameObject.SetActive(false);
    _lightEffect.gameObject.SetActive(false);
    _itemInfoRoot.gameObject.SetActive(false);
    _itemImage.gameObject.SetActive(false);
    
    AnimationComplete();
  }
  
  private void AnimationComplete() {
    isPlaying = false;
    // Hides the whole object; a later PlayAnimation reactivates it.
    gameObject.SetActive(false);

    if (_onComplete != null) {
      // The field is cleared before invoking, so a callback that starts a new PlayAnimation keeps
      // its new completion callback.
      OnComplete complete = _onComplete;
      _onComplete = null;
      complete();
    }
  }
}
