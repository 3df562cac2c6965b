/*
 * Keeps a playback time scale for a summary view and sets a shared animation speed. Skipping sets
 * both to zero; otherwise both come from fixed defaults multiplied by a modifier.
 */
using UnityEngine;

public class GameSummaryTimeScaleController : MonoBehaviour
{
    static readonly float _defaultTimeScale = 0.04f;
    static readonly float _defaultAnimationTimeScale = 0.55f;
    
    float _timeScaleMod = 1f;
    float _timeScale = 0.04f;

    public float timeScale 
    {
        get { return _timeScale; }
        set { _timeScale = value; }
    }

    public void UpdateTimeScale(bool isSkip)
    {
        if ( isSkip )
        {
            _timeScale = 0f;
            SpeedScaleAnimation.timeScale = 0f;
        }
        else
        {
            _timeScale = _defaultTimeScale * _timeScaleMod;
            // With the modifier at 1, this is 1 / 0.55, about 1.82.
            SpeedScaleAnimation.timeScale = 1f / (_defaultAnimationTimeScale * _timeScaleMod);
        }
    }
}
