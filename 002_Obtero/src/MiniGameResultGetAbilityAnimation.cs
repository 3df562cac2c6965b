/*
 * Plays the pop of a gained ability: an icon and its value bounce on a root object, then fly and
 * shrink toward a target spot and disappear. Awake caches the root's resting position, Init hides
 * the root and restores it, Setup picks the icon and number, and CoPlay runs the motion. CoPlay
 * can be yielded from a caller's coroutine and lasts about 0.67s (0.12 + 0.3 + 0.25).
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using static Obtero.Const;
using UnityEngine;

public class MiniGameResultGetAbilityAnimation : BaseScript
{
    [SerializeField]
    UISprite _abilityIcon;

    [SerializeField]
    NumberImage _gotAbilityNumber;

    [SerializeField]
    GameObject _abilityRoot;

    [SerializeField]
    Transform _flyTarget;

    Vector3 _defaultPosition;

    public override void Awake()
    {
        base.Awake();
        // The prefab held the root that flies, as the prefab file built it.
        if (_abilityRoot == null) { _abilityRoot = new GameObject("_abilityRoot"); _abilityRoot.transform.parent = transform; }
        // and the icon and number on it, and the spot it flies to
        if (_flyTarget == null) { _flyTarget = new GameObject("_flyTarget").transform; _flyTarget.parent = transform; }
        _abilityIcon = MiniGameController.Own<UISprite>(_abilityIcon, _abilityRoot.transform);
        _gotAbilityNumber = MiniGameController.Own<NumberImage>(_gotAbilityNumber, _abilityRoot.transform);
        // Cached once the references exist; Init and CoPlay return the root here, so every run
        // starts from the same place.
        _defaultPosition = _abilityRoot.transform.localPosition;
    }

    public override void Init()
    {
        base.Init();
        _abilityRoot.gameObject.SetActive(false);
        _abilityRoot.transform.localPosition = _defaultPosition;
        _abilityRoot.transform.localScale = Vector3.one;
    }

    public void Setup(AbilityType abilityType, int getAbilityValue)
    {
        _abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon(abilityType);
        _gotAbilityNumber.number = getAbilityValue;
    }

    public IEnumerator CoPlay()
    {
        _abilityRoot.transform.localPosition = _defaultPosition;
        _abilityRoot.transform.localScale = Vector3.one;
        _abilityRoot.gameObject.SetActive(true);
        // The root rises 16 units in 0.12s and falls back in the next 0.12s. The following 0.3s
        // wait covers that fall and leaves about 0.18s at rest before the flight.
        HOTween.To(_abilityRoot.transform, 0.12f, new TweenParms()
            .Prop("localPosition", _defaultPosition + new Vector3(0, 16, 0))
            .Ease(EaseType.EaseInSine));

        yield return new WaitForSeconds(0.12f);

        HOTween.To(_abilityRoot.transform, 0.12f, new TweenParms()
            .Prop("localPosition", _defaultPosition)
            .Ease(EaseType.EaseInSine));
        yield return new WaitForSeconds(0.3f);

        // Position and scale tween together over 0.25s. The target's localPosition is used as the
        // root's localPosition, so the root reaches the spot only when both share a parent.
        HOTween.To(_abilityRoot.transform, 0.25f, new TweenParms()
            .Prop("localPosition", _flyTarget.localPosition)
            .Ease(EaseType.EaseInSine));

        HOTween.To(_abilityRoot.transform, 0.25f, new TweenParms()
            .Prop("localScale", _flyTarget.localScale)
            .Ease(EaseType.EaseInSine));
        yield return new WaitForSeconds(0.25f);

        _abilityRoot.gameObject.SetActive(false);
    }

}
