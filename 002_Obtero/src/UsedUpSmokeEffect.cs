/*
 * Puffs smoke sprites outward from their layout positions. Awake records each sprite's starting
 * local position and hides it. Play resets the colors and sprites, then tweens each sprite outward
 * and to a random smaller size. It fades all colors over 0.6 s and then hides the sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class UsedUpSmokeEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] private UISprite[] _sprites;
    [SerializeField] private ColorObject[] _colors;
    [SerializeField] private int _depth;

    private List<Vector3> _defaultPositions;
    [SerializeField] private float _duration = 0.4f;
    [SerializeField] private float _position = 3f;

    public override void Awake()
    {
        base.Awake();
        _defaultPositions = new List<Vector3>();

        for (int i = 0; i < _sprites.Length; i++)
        {
            // Entry i pairs with _sprites[i] in CoPlayAnimation, so the sprite array must not
            // change after Awake.
            _defaultPositions.Add(_sprites[i].transform.localPosition);
            _sprites[i].gameObject.SetActive(false);
        }
    }

    public void Play()
    {
        StartCoroutine(CoPlayAnimation());
    }

    IEnumerator CoPlayAnimation()
    {
        foreach (var color in _colors)
        {
            color.alpha = 1f;
        }

        for (int i = 0; i < _sprites.Length; i++)
        {
            UISprite sprite = _sprites[i];
            float scale = Random.Range(0.4f, 0.8f);
            sprite.depth = _depth;
            _sprites[i].gameObject.SetActive(true);

            sprite.transform.localScale = Vector3.one;
            sprite.transform.localPosition = _defaultPositions[i];

            // The target is the layout position scaled by _position, so (10, 5) with 3 becomes
            // (30, 15), while the scale eases from 1 to a random 0.4 to 0.8.
            HOTween.To(sprite.transform, _duration, new TweenParms()
                .Prop("localPosition", _defaultPositions[i] * _position)
                .Prop("localScale", Vector3.one * scale)
                .Ease(EaseType.EaseOutCubic)
            );
        }

        foreach (var color in _colors)
        {
            color.ChangeAlpha(0f, 0.6f, null, EaseType.Linear);
        }

        // Sprites are hidden after this fixed 0.6 s wait, whatever _duration is set to.
        yield return new WaitForSeconds(0.6f);

        foreach (var item in _sprites)
        {
            item.gameObject.SetActive(false);
        }
    }
}
