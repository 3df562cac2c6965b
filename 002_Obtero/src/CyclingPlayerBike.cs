/*
 * Runs and stops the two tire animations and tints every sprite under the bike, used by the rider
 * for riding, jumps, pause and the damage flash.
 */
using UnityEngine;

public class CyclingPlayerBike : MonoBehaviour
{
    [SerializeField]
    private Animation _fronttire;

    [SerializeField]
    private Animation _backtire;
    private SpriteRenderer[] _spriteRenderers;

    public void Play()
    {
        _fronttire.Play("CyclingBikeTireAnimation");
        _backtire.Play("CyclingBikeTireAnimation");
    }

    public void Stop()
    {
        _fronttire.Stop();
        _backtire.Stop();
    }

    /// <summary>
    /// Collects the sprites on the first call, inactive ones included, and reuses that array
    /// afterwards, so sprites added later are not tinted.
    /// </summary>
    public void ChangeColor(Color color)
    {
        if (_spriteRenderers == null)
        {
            _spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        }

        for (int i = 0; i < _spriteRenderers.Length; i++)
        {
            _spriteRenderers[i].color = color;
        }
    }
}
