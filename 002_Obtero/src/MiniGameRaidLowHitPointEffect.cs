/*
 * Toggles a low-HP effect made of an animation on this object and a sweat particle child. Repeated
 * calls with true leave running effects alone, while false stops the animation and hides both.
 */
using UnityEngine;

using Beltelio.Scene;

public class MiniGameRaidLowHitPointEffect : BaseScript
{
    [SerializeField]
    private ParticleSystem _sweat; 

    public void Setup()
    {
        this.gameObject.SetActive(false);
        _sweat.gameObject.SetActive(false);
    }

    public void PlayEffect(bool isLowHitPoint)
    {
        if (isLowHitPoint)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            if (!_sweat.gameObject.activeSelf)
            {
                _sweat.gameObject.SetActive(true);
                // Stop and Clear come before Play so the particle restarts without leftover
                // particles.
                _sweat.Stop();
                _sweat.Clear();
                _sweat.Play();
            }

            if (!GetComponent<Animation>().isPlaying)
            {
                GetComponent<Animation>().Play();
            }
        }
        else
        {
            GetComponent<Animation>().Stop();
            this.gameObject.SetActive(false);
            _sweat.gameObject.SetActive(false);
        }
    }
} 
