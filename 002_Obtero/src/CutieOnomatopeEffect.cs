/*
 * Shows at most one of three effect objects, chosen through the effectType setter, which stores
 * the value, hides all three and then activates the matching one; None or any other value leaves
 * all of them hidden.
 */
using UnityEngine;
using Beltelio.Scene;

public class CutieOnomatopeEffect : BaseScript
{
    [SerializeField]
    private Transform _chatEffect;
    [SerializeField]
    private Transform _sleepEffect;
    [SerializeField]
    private Transform _laughEffect;

    public enum EffectType
    {
        Chat,
        Sleep,
        Laugh,
        None,
    }

    private EffectType _effectType;
    /// <summary>
    /// Reading the property returns the stored value; the effect objects change only when a value
    /// is assigned.
    /// </summary>
    public EffectType effectType
    {
        set
        {
            this._effectType = value;

            this._chatEffect.gameObject.SetActive(false);
            this._sleepEffect.gameObject.SetActive(false);
            this._laughEffect.gameObject.SetActive(false);

            switch (this._effectType)
            {
                case EffectType.Chat:
                    this._chatEffect.gameObject.SetActive(true);
                    break;
                case EffectType.Sleep:
                    this._sleepEffect.gameObject.SetActive(true);
                    break;
                case EffectType.Laugh:
                    this._laughEffect.gameObject.SetActive(true);
                    break;
            }
        }
        get { return this._effectType;}
    }
}
