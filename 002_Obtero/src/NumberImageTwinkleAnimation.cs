/*
 * Cycles a NumberImage through a list of colours: Awake shows the first one, Init starts a repeat
 * every _interval seconds, and Format stops it.
 */
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// 数値が点滅するアニメーション
/// </summary>
public class NumberImageTwinkleAnimation : BaseScript
{
    [SerializeField]
    private NumberImage _numberImage = null;

    /// <summary>
    /// インターバル
    /// </summary>
    [SerializeField]
    private float _interval = 1.0f;

    /// <summary>
    /// 変更する色
    /// </summary>
    [SerializeField]
    private Color[] _colors = new Color[0];
    private int _nextIndex = 0;

    public override void Awake()
    {
        base.Awake();
        ChangeColor();
    }

    public override void Init()
    {
        base.Init();
        InvokeRepeating("ChangeColor", _interval, _interval);
    }
    public override void Format()
    {
        base.Format();
        CancelInvoke("ChangeColor");
    }

    /// <summary>
    /// 色の切り替え
    /// </summary>
    private void ChangeColor()
    {
        // Wraps the index before use, so with three colours the sequence is 0, 1, 2, 0. With no
        // colours nothing is applied and the index only alternates between 0 and 1.
        if (_colors.Length <= _nextIndex)
        {
            _nextIndex = 0;
        }

        if (_numberImage != null && 0 < _colors.Length)
        {
            _numberImage.color = _colors[_nextIndex];
        }
        _nextIndex++;
    }
}
