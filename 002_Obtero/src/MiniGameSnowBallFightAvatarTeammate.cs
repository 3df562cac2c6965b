/*
 * Teammate avatar that throws one combo snowball. Ready sets a ready pose by facing, and
 * ThrowCombo runs a coroutine that plays a pitching pose and a ball clip, then sparks, smoke and a
 * sound where the ball lands. isPlaying is true while that coroutine runs, and the teammate
 * controller polls it to wait for throws to finish. Stop halts the throw and hides the effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models;
using Obtero.Service;
using Beltelio;
using Beltelio.Extension;
using Beltelio.Scene;

public class MiniGameSnowBallFightAvatarTeammate : MiniGameSnowBallFightAvatarFriend
{
    [SerializeField]
    private Transform _comboBall;
    [SerializeField]
    private Transform _comboBallSprite;
    [SerializeField]
    private ParticleSystem _spark;
    [SerializeField]
    private ParticleSystem _snowSmoke;
    /// <summary>
    /// Part of the ball clip name, so each teammate slot plays its own trajectory clip.
    /// </summary>
    [SerializeField]
    private int _index;

    private bool _isPlaying;

    public bool isPlaying
    {
        get { return _isPlaying; }
    }

    public void Ready()
    {
        // Left-facing teammates use the default ready clip seen from back-left; right-facing ones
        // use the left-arm clip seen from back-right.
        switch (_direction)
        {
            case Direction.Left:
                _avatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSnowballReady,
                    BaseAvatarAnimation.Direction.BackLeft);
                break;
            case Direction.Right:
                _avatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSnowballReadyLeftArm,
                    BaseAvatarAnimation.Direction.BackRight);
                break;
        }
    }

    public void ThrowCombo(MiniGameSnowBallFightResultDefinition.Location location)
    {
        StartCoroutine(CoThrowCombo(location));
    }

    private IEnumerator CoThrowCombo(MiniGameSnowBallFightResultDefinition.Location location)
    {
        _isPlaying = true;

        // A slot set up without a player animation has no avatar, but its ball still flies.
        if (_avatar != null)
        {
            switch (_direction)
            {
                case Direction.Left:
                    _avatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummary,
                       BaseAvatarAnimation.Direction.BackLeft);
                    break;
                case Direction.Right:
                    _avatar.Play(PlayerAvatarAnimation.AnimationName.PitchingSummaryLeftArm,
                        BaseAvatarAnimation.Direction.BackRight);
                    break;
            }
        }

        _comboBallSprite.gameObject.SetActive(true);

        Animation comboBallAnimation = _comboBall.GetComponent<Animation>();
        // The clip name joins the prefix, the slot index and the location name; e.g. index 2 with
        // Center gives "SnowBallThrowTeammate2Center".
        comboBallAnimation.Play("SnowBallThrowTeammate" + _index + location);

        while (comboBallAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _comboBallSprite.gameObject.SetActive(false);

        _spark.transform.position = _comboBallSprite.transform.position;
        // Integer Range excludes its max, so the spark lands -20 to 19 units from the ball on each
        // axis in local space.
        _spark.transform.localPosition += new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), 0);
        _spark.gameObject.SetActive(true);
        _spark.Play();

        // Smoke goes to the spark's already offset position.
        _snowSmoke.transform.position = _spark.transform.position;
        _snowSmoke.gameObject.SetActive(true);
        _snowSmoke.Play();

        SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);

        _isPlaying = false;
    }

    public void Stop()
    {
        StopAllCoroutines();

        _spark.gameObject.SetActive(false);
        _snowSmoke.gameObject.SetActive(false);
    }
}
