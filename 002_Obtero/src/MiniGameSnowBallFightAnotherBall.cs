/*
 * Plays one background snowball's falling clip on its legacy Animation component. The ball
 * transform is shown while the clip runs and hidden once the clip stops. A speed set with
 * ChangeSpeed is kept and applied to every later Play.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

// The ball carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class MiniGameSnowBallFightAnotherBall : BaseScript
{
    [SerializeField]
    private Type _type;
    
    [SerializeField]
    private Transform _ball;

    private string _lastAnimationName;
    private Animation _animation;
    private float _speed = 1f;
    /// <summary>
    /// Fetched once and cached; RequireComponent ensures the component exists.
    /// </summary>
    private Animation anim
    {
        get
        {
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }

            return _animation;
        }
    }
    public bool isPlaying
    {
        get { return anim.isPlaying; }
    }
    public enum Type
    {
        Friend,
        Enemy,
    }

    public void Play()
    {
        _ball.gameObject.SetActive(true);
        _lastAnimationName = "SnowBallFallSnow";
        anim.Play(_lastAnimationName);
        anim[_lastAnimationName].speed = _speed;
        StartCoroutine(CoPlay());
    }

    public void ChangeSpeed(float speed)
    {
        _speed = speed;
        // Before the first Play no clip name is stored, so only the stored speed changes and the
        // next Play applies it.
        if (anim[_lastAnimationName] != null)
        {
            anim[_lastAnimationName].speed = _speed;
        }
    }
    
    private IEnumerator CoPlay()
    {
        while (anim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _ball.gameObject.SetActive(false);
    }
}
