/*
 * Decorative teammate snowball. Setup stores a facing, and Throw mirrors the object for
 * right-facing teammates, then restarts a coroutine that plays one of two random ball clips and
 * shows a particle burst for one second where the ball ended.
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

public class MiniGameSnowBallFightTeammateBall : BaseScript
{
    [SerializeField]
    private ParticleSystem _particle;
    [SerializeField]
    private UISprite _ballSprite;

    private MiniGameSnowBallFightAvatarFriend.Direction _direction;

    public void Setup(MiniGameSnowBallFightAvatarFriend.Direction direction)
    {
        _direction = direction;
    }

    public void Throw()
    {
        // Cancels a throw still in flight so the new throw restarts cleanly.
        StopAllCoroutines();

        switch (_direction)
        {
            case MiniGameSnowBallFightAvatarFriend.Direction.Left:
                transform.localScale = Vector3.one;
                break;
            case MiniGameSnowBallFightAvatarFriend.Direction.Right:
                // A negative x scale mirrors the clip's path for right-facing teammates.
                transform.localScale = new Vector3(-1f, 1f, 1f);
                break;
        }
        StartCoroutine(CoThrow());
    }

    private IEnumerator CoThrow()
    {
        // Integer Range excludes 3, so the clip is 1 or 2.
        int randomNum = UnityEngine.Random.Range(1, 3);

        _ballSprite.gameObject.SetActive(true);

        Animation animation = GetComponent<Animation>();
        animation.Play("SnowBallThrowTeammateDummyBall" + randomNum);

        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _ballSprite.gameObject.SetActive(false);

        // Takes x and y from where the clip left the sprite and keeps the particle's own z.
        _particle.transform.localPosition = new Vector3(_ballSprite.transform.localPosition.x, _ballSprite.transform.localPosition.y, _particle.transform.localPosition.z);
        _particle.gameObject.SetActive(true);
        _particle.Play();

        yield return new WaitForSeconds(1f);

        _particle.gameObject.SetActive(false);
    }

    public void Stop()
    {
        StopAllCoroutines();

        // Halts the clip mid-flight as well as the coroutine.
        GetComponent<Animation>().Stop();

        _ballSprite.gameObject.SetActive(false);
    }
}
