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

    
    /// <summary>
    /// Shows the level number only. Whether it is visible is set by the caller.
    /// </summary>
    public void Setup(int lv)
    {
        _numberImage.SetNumber(lv);
    }

}
