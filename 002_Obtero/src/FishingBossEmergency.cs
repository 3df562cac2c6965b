/*
 * Plays a looping boss-approach effect whose size follows a fever level. Play hides every shadow
 * size, shows the one for the level and restarts the loop coroutine. CoPlay waits for any running
 * clip, then repeats the level's clip and particles with a pause between rounds. Because Play
 * calls StopAllCoroutines first, only one loop runs at a time.
 */
using UnityEngine;
using Beltelio;
using System.Collections;
using Obtero.Models.Data;

// It carried its legacy Animation, as the scene file held it.
[RequireComponent(typeof(Animation))]
public class FishingBossEmergency : Beltelio.Scene.BaseScript
{

    [SerializeField]
    private Transform _container;

    [SerializeField]
    private Transform _shadow;

    [SerializeField]
    private Transform _shadowLargeTransform;

    [SerializeField]
    private Transform _shadowMiddleTransform;

    [SerializeField]
    private Transform _shadowSmallTransform;

    [SerializeField]
    private ParticleSystem _shadowLarge;

    [SerializeField]
    private ParticleSystem _shadowMiddle;

    [SerializeField]
    private ParticleSystem _shadowSmall;

    [SerializeField]
    private ParticleSystem _eyeRight;

    [SerializeField]
    private ParticleSystem _eyeLeft;

    private float _waitTime;

    private float _waitRandomTime;

    /// <summary>
    /// Fixed and random parts of the pause between rounds, applied to every level and not only
    /// LevelMax.
    /// </summary>
    private readonly float _levelMaxWaitTime = 2f;

    private readonly float _levelMaxWaitTimeRandom = 2f;

    /// <summary>
    /// Levels 1 and 2 use the small shadow, 3 and 4 the middle one and LevelMax the large one. Any
    /// other value starts no loop and hides the container, shadow and eyes.
    /// </summary>
    public void Play(TeamEventFeverPointDetailData.Level level)
    {
        StopAllCoroutines();
        _shadowSmallTransform.gameObject.SetActive(false);
        _shadowMiddleTransform.gameObject.SetActive(false);
        _shadowLargeTransform.gameObject.SetActive(false);

        switch (level)
        {
            case TeamEventFeverPointDetailData.Level.Level1:
            case TeamEventFeverPointDetailData.Level.Level2:
                _shadowSmallTransform.gameObject.SetActive(true);
                StartCoroutine(CoPlay(level));
                break;

            case TeamEventFeverPointDetailData.Level.Level3:
            case TeamEventFeverPointDetailData.Level.Level4:
                _shadowMiddleTransform.gameObject.SetActive(true);
                StartCoroutine(CoPlay(level));
                break;

            case TeamEventFeverPointDetailData.Level.LevelMax:
                _shadowLargeTransform.gameObject.SetActive(true);
                StartCoroutine(CoPlay(level));
                break;

            default:
                _container.gameObject.SetActive(false);
                _shadow.gameObject.SetActive(false);
                _eyeLeft.gameObject.SetActive(false);
                _eyeRight.gameObject.SetActive(false);
                break;
        }
    }

    public IEnumerator CoPlay(TeamEventFeverPointDetailData.Level level)
    {
        // The clip name is built from the enum name, so Level3 gives FishingBossEmergencyLevel3,
        // and a clip with that name must exist on this object's Animation.
        string animationName = "FishingBossEmergency" + level.ToString();
        Animation animation = GetComponent<Animation>();

        // Waits for any clip already playing, such as a round from the previous level, before
        // showing the parts.
        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        _shadow.gameObject.SetActive(true);
        _container.gameObject.SetActive(true);
        _eyeLeft.gameObject.SetActive(true);
        _eyeRight.gameObject.SetActive(true);

        // Never ends on its own; it runs until Play calls StopAllCoroutines or the object is
        // disabled.
        while (true)
        {
            animation.Play(animationName);

            // Level1 plays only the clip, with no particle system.
            switch (level)
            {
                case TeamEventFeverPointDetailData.Level.Level2:
                    _shadowSmall.Play();
                    break;
                case TeamEventFeverPointDetailData.Level.Level3:
                case TeamEventFeverPointDetailData.Level.Level4:
                    _shadowMiddle.Play();
                    break;
                case TeamEventFeverPointDetailData.Level.LevelMax:
                    _eyeLeft.Play();
                    _eyeRight.Play();
                    _shadowLarge.Play();
                    break;
            }

            while (animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            _eyeLeft.Stop();
            _eyeRight.Stop();
            _shadowLarge.Stop();
            _shadowMiddle.Stop();
            _shadowSmall.Stop();
            // Stops every particle system whatever the level, then pauses 2 s plus a random 0 to 2
            // s, so rounds are 2 to 4 s apart.
            yield return new WaitForSeconds(_levelMaxWaitTime + Random.Range(0f, _levelMaxWaitTimeRandom));
        }
    }

}
