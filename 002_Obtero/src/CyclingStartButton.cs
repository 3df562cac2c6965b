/*
 * Drives the start or retry button. It shows the stamina cost, turns the collider and the pulsing
 * animation on or off together, and lets the game pause and resume the animation.
 */
using UnityEngine;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Logic;

public class CyclingStartButton : MonoBehaviour
{
    [SerializeField]
    private Collider _collider;
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private NumberImage _needPhysical;

    public void Setup(int needPhysical)
    {
        if (_needPhysical != null)
        {
            // The cost is shown negated; a cost of 10 displays as -10.
            _needPhysical.number = -needPhysical;
        }
    }

    public void CanTap(bool canTap)
    {
        _collider.enabled = canTap;

        if( _animation == null )
        {
            return ;
        }

        if (canTap == true)
        {
            _animation.Play();
        }
        else
        {
            // Scale is set back because a stop mid-clip would leave the button at whatever scale
            // the clip had reached.
            _animation.Stop();
            transform.localScale = Vector3.one;
        }
    }


    public void Pause()
    {
        _animation.Stop();
    }

    public void Resume()
    {
        _animation.Play();
    }
}
