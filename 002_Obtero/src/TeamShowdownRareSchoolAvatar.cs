/*
 * Special rival avatar in the team showdown that shows a dark particle effect and an
 * event-specific running texture. SetUp records the gate point as the start and a point 900 units
 * lower in local x as the turnaround, then starts the particles. Enter runs the avatar to the
 * turnaround and back twice, then moves it to its slot at constant speed, idles, restarts the
 * particles and calls onComplete. Pause and Resume stop and restart both the base behaviour and
 * the particles.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;

public class TeamShowdownRareSchoolAvatar : TeamShowdownRivalAvatar
{

    /// <summary>
    /// Speed in position units per second for the final approach, where the duration is distance
    /// divided by this value, so 500 units take 0.5 seconds.
    /// </summary>
    const float _speed = 1000f;
    [SerializeField] private RenderQueueAdjuster _darkShadowEffect;

    Vector3 _initPosition;
    Vector3 _returnPosition;
    static readonly Vector3 _screenLeftOutPosition = new Vector3(-900f, 0f, 0f);
    /// <summary>
    /// Fetches the ParticleSystem from the effect object on first access and caches it in
    /// __darkShadow.
    /// </summary>
    ParticleSystem _darkShadow
    {
        get
        {
            if ( __darkShadow == null )
            {
                __darkShadow = _darkShadowEffect.GetComponent<ParticleSystem>();
            }
            return __darkShadow;
        }
    }
    ParticleSystem __darkShadow;

    [SerializeField] private AvatarMaterialReplacer _materialReplacer;

    public override void SetUp( ShowdownOpponentData player, TeamShowdownAvatarPosition avatarPosition, TeamShowdownController battleController )
    {
        base.SetUp( player, avatarPosition, battleController );

        _initPosition = avatarPosition.gatePoint.localPosition;
        _returnPosition = _initPosition + _screenLeftOutPosition;
        _darkShadowEffect.targetWidget = avatarPosition.avatarDepth;

        PlayParticalEffect();
    }

    public override void Enter( TeamShowdownAvatar.CompleteDelegate onComplete )
    {
        gameObject.SetActive( true );

        // Without an animation there is nothing to move, so the callback fires at once and no
        // coroutine starts.
        if( _playerAvatarAnimation == null )
        {
            if( onComplete != null ) onComplete();
            return;
        }

        // Stops any tweens still running on this transform so they do not compete with the new
        // movement.
        HOTween.Kill( _cacheTransform );
        PlayRareSchoolRun();
        StartCoroutine( CoEnter( onComplete ) );
    }

    IEnumerator CoEnter( TeamShowdownAvatar.CompleteDelegate onComplete )
    {
        HideLevelEffect();
        // Each Move returns a coroutine that ends only when its tween completes, so the four 0.5
        // second legs run in order and take two seconds in total.
        yield return Move( 0.5f, _returnPosition, avatarPosition.transform.localScale );
        yield return Move( 0.5f, _initPosition, avatarPosition.transform.localScale );
        yield return Move( 0.5f, _returnPosition, avatarPosition.transform.localScale );
        yield return Move( 0.5f, _initPosition, avatarPosition.transform.localScale );

        // The current local position is compared with the slot's world position converted into the
        // same parent space, so both points are measured in one coordinate system.
        float distance = Vector3.Distance( _cacheTransform.localPosition, _cacheTransform.parent.InverseTransformPoint( avatarPosition.transform.position ) );
        float duration = distance / _speed;

        _playerAvatarAnimation.direction = _cacheTransform.position.x > avatarPosition.transform.position.x ? BaseAvatarAnimation.Direction.Left : BaseAvatarAnimation.Direction.Right;
        Tweener tweener = HOTween.To(
            _cacheTransform,
            duration,
            new TweenParms()
                .Prop( "position", avatarPosition.transform.position )
                .Prop( "localScale", avatarPosition.transform.localScale )
                .Ease( EaseType.Linear )
            );

        // Waits frame by frame until the tween finishes before the replaced material is cleared
        // and the avatar idles.
        while ( !tweener.isComplete )
        {
            yield return new WaitForEndOfFrame();
        }

        _playerAvatarAnimation.ClearReplaceMateial();
        Idle( true );
        PlayParticalEffect();

        if(onComplete != null)
        {
            onComplete();
        }
    }

    Coroutine Move( float duration, Vector3 targetPosition, Vector3 targetScale )
    {
        return StartCoroutine( CoMove( duration, targetPosition, targetScale ) );
    }

    IEnumerator CoMove( float duration, Vector3 targetPosition, Vector3 targetScale )
    {
        // Faces left when the target has a smaller local x than the current position, otherwise
        // right.
        _playerAvatarAnimation.direction = _cacheTransform.localPosition.x > targetPosition.x ? BaseAvatarAnimation.Direction.Left : BaseAvatarAnimation.Direction.Right;
        Tweener tweener = HOTween.To(
                _cacheTransform,
                duration,
                new TweenParms()
                    .Prop( "localPosition", targetPosition )
                    .Prop( "localScale", targetScale )
                    .Ease( EaseType.Linear )
                );

        while ( !tweener.isComplete )
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public override void PlayLevelEffect( int level, bool isLevelUp = true )
    {
        PlayParticalEffect();
    }

    public void PlayParticalEffect()
    {
        _darkShadow.gameObject.SetActive( true );

        // Emission is turned back on here because Pause disables it, and Clear before Play drops
        // any particles left from earlier.
        var emission = _darkShadow.emission;
        emission.enabled = true;

        _darkShadow.Clear();
        _darkShadow.Play();
    }

    public override void HideLevelEffect()
    {
        base.HideLevelEffect();

        _darkShadow.gameObject.SetActive( false );
    }

    public override void Pause()
    {
        base.Pause();
        _darkShadow.Pause();

        var emission = _darkShadow.emission;
        emission.enabled = false;
    }

    public override void Resume()
    {
        base.Resume();

        PlayParticalEffect();
    }

    public void PlayRareSchoolRun()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // The texture name includes the current event id, so it changes with the event.
        string textureName = string.Format( "showdown_rare_school_cycle_{0}", state.eventId.Value );
        _materialReplacer.UpdateTextureName( _playerAvatarAnimation, textureName, textureName );
        _playerAvatarAnimation.Play( PlayerAvatarAnimation.AnimationName.RareSchoolRun );
    }
}
