/*
 * Result-screen variant of the multi-layer HP gauge that adds a cover over the gauge and lets the
 * number readout be hidden. The cover starts fully transparent on Awake and again on each Init,
 * which also shows the number again; ShowCover fades the cover in.
 */
using UnityEngine;

public class MiniGameHitPointGaugeResult : MiniGameHitPointMultiLayerGauge 
{
    [SerializeField]
    private ColorObject _cover;

    public override void Awake()
    {
        base.Awake();
        // The result's gauge held its cover, number and bar, as the prefab file built it.
        _cover = MiniGameController.Own<ColorObject>(_cover, transform);
        _pointNumber = MiniGameController.Own<NumberImage>(_pointNumber, transform);
        _hpSlider = MiniGameController.Own<UISlider>(_hpSlider, transform);
        _hpForeground = MiniGameController.Own<UISprite>(_hpForeground, transform);

        _cover.alpha = 0.0f;
    }

    public override void Init()
    {
        base.Init();
        _cover.alpha = 0.0f;
        _pointNumber.gameObject.SetActive(true);
    }

    public void ShowCover()
    {
        _cover.ChangeAlpha(0.5f, 0.3f);
    }
    public void HidePointNumber()
    {
        _pointNumber.gameObject.SetActive(false);
    }
}
