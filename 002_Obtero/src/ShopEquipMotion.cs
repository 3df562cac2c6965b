/*
 * Animates an equipped shop item: the item's sprite flies to a spot picked by item type, vanishes,
 * and a particle burst plays there. Setup must run first, since it draws the item, resets the
 * sprite and stores the three callbacks that Play fires in order: start, change and complete. Each
 * callback is cleared after firing, so a second Play without a new Setup fires none of them.
 * BringItem is a separate two-step slide of the same sprite.
 */
using Holoville.HOTween;
using Obtero.Assets;
using Obtero.Models.Data;
using System.Collections;
using UnityEngine;

public class ShopEquipMotion : Beltelio.Scene.BaseScript
{
    public delegate void OnCompleteDelegate();

    public delegate void OnChangeDelegate();

    public delegate void OnStartDelegate();

    [SerializeField]
    private float _moveDuration = 0.25f;

    [SerializeField]
    private ParticleSystem _particle;

    [SerializeField]
    private EaseType _moveEase;

    [SerializeField]
    private EaseType _scaleEase;

    [SerializeField]
    private UISprite _sprite;

    /// <summary>
    /// Added to each per-type anchor, so the particle sits 90 units below it: Cap gives (0, 130,
    /// 0), Uniform gives (0, 40, 0), Face gives (0, 110, 0).
    /// </summary>
    private Vector3 _defaultParticlePosition = new Vector3(0f, -90f, 0f);

    private Vector3 _targetScale = new Vector3(0.8f, 0.8f, 0.8f);

    private readonly Vector3 _uniformPosition = new Vector3(0f, 130f, 0f);

    private readonly Vector3 _capPosition = new Vector3(0f, 220f, 0f);

    private readonly Vector3 _facePosition = new Vector3(0f, 200f, 0f);

    private Vector3 _fromPos;

    private Vector3 _toPos;

    private Vector3 _baseSpritePosition;

    private OnCompleteDelegate _onComplete;

    private OnChangeDelegate _onChange;

    private OnStartDelegate _onStart;

    public override void Awake()
    {
        base.Awake();
        // Caches the sprite's layout position, because Prepare puts the sprite back here after
        // Play or BringItem has moved it.
        _baseSpritePosition = _sprite.transform.localPosition;
    }

    public void Setup(ItemData item, OnStartDelegate onStart, OnChangeDelegate onChange, OnCompleteDelegate onComplete)
    {
        _sprite.Show(item);
        _sprite.MakePixelPerfect();
        _onStart = onStart;
        _onChange = onChange;
        _onComplete = onComplete;
        Prepare();
        // Item types not listed here leave the particle wherever an earlier Setup put it.
        switch (item.type)
        {
            case ItemBase.ItemType.Cap:
                _particle.transform.localPosition = _capPosition + _defaultParticlePosition;
                break;
            case ItemBase.ItemType.Belt:
            case ItemBase.ItemType.Uniform:
            case ItemBase.ItemType.Emblem:
                _particle.transform.localPosition = _uniformPosition + _defaultParticlePosition;
                break;
            case ItemBase.ItemType.Face:
                _particle.transform.localPosition = _facePosition + _defaultParticlePosition;
                break;
        }
    }

    private void Prepare()
    {
        _sprite.transform.localPosition = _baseSpritePosition;
        _sprite.transform.localScale = Vector3.one;
        _sprite.gameObject.SetActive(value: true);
    }

    public void BringItem()
    {
        StartCoroutine(CoBringItem());
    }

    private IEnumerator CoBringItem()
    {
        Tweener tweener2 = global::Holoville.HOTween.HOTween.To(_sprite.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-199f, 110f)).Ease(EaseType.EaseOutCubic));
        // The second leg starts only after the first has finished; the coroutine ends as soon as
        // the second tween is started.
        while (!tweener2.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        tweener2 = global::Holoville.HOTween.HOTween.To(_sprite.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-170f, 20f)).Ease(EaseType.EaseInOutSine));
    }

    public void Play()
    {
        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        if (_onStart != null)
        {
            _onStart();
            _onStart = null;
        }
        yield return new WaitForSeconds(0.2f);
        // The sprite's target is the particle position chosen in Setup, so the item lands where
        // the burst appears.
        Tweener tween = global::Holoville.HOTween.HOTween.To(_sprite.transform, _moveDuration, new TweenParms().Prop("localPosition", _particle.transform.localPosition).Ease(_moveEase));
        // The scale tween starts 0.2 s later and is not awaited, so the sprite is hidden when the
        // move ends, whether or not the shrink has finished.
        global::Holoville.HOTween.HOTween.To(_sprite.transform, _moveDuration, new TweenParms().Delay(0.2f).Prop("localScale", _targetScale).Ease(_scaleEase));
        while (!tween.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        _sprite.gameObject.SetActive(value: false);
        _particle.Clear();
        _particle.Play();
        if (_onChange != null)
        {
            _onChange();
            _onChange = null;
        }
        // This pause sits between the burst starting and the completion callback.
        yield return new WaitForSeconds(0.4f);
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }
}
