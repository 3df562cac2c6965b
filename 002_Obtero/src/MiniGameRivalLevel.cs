using UnityEngine;
using Beltelio.Scene;
using DG.Tweening;

public class MiniGameRivalLevel: BaseScript
{
    [SerializeField]
    private NumberImage _numberImage;
    [SerializeField]
    private UISprite _bgSprite;

    /// lv
    [SerializeField]
    private Transform _lv;

    public override void Awake()
    {
        // A level nested deep in a scene held its number as a child, as the scene file built it.
        if (_numberImage == null) _numberImage = NGUITools.AddChild<NumberImage>(gameObject);
        base.Awake();
    }

    /// <summary>
    /// Shows the level number only. Whether it is visible is set by the caller.
    /// </summary>
    public void Setup(int lv)
    {
        _numberImage.SetNumber(lv);
    }

}
