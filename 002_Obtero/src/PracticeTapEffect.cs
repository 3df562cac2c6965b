/*
 * Each time its object is reset, this tap effect makes every circle sprite pixel-perfect.
 */
using Beltelio;
using UnityEngine;

public class PracticeTapEffect : AirBurstEffect {
    [SerializeField]
    private UISprite[] _circleSprites = null;

    protected override void ResetObject() {
        base.ResetObject();
        foreach (UISprite uiSprite in _circleSprites) {
            uiSprite.MakePixelPerfect();
        }
    }
}
