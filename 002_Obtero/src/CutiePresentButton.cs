/*
 * Plays the particle effect when an animation calls PlayEffect.
 */
using UnityEngine;

public class CutiePresentButton : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _effect;

    // for animation
    private void PlayEffect()
    {
        this._effect.Play();
    }
}
