/*
 * Moves an arrow transform in equal steps away from its starting local position, one step per
 * delay interval, and snaps it back after the step limit, so the stepping motion repeats. Play
 * captures the start position on its first call only, shows the object and enables stepping;
 * Update advances on real time, and Stop returns the arrow to the start.
 */
using UnityEngine;

/// <summary>
/// 交換所でキャラを選択したときに、出てくるピルピルみたいなやつ
/// </summary>
public class ArrowMoveAnimation : MonoBehaviour
{
    /// <summary>
    /// 動かす矢印
    /// </summary>
    [SerializeField]
    private Transform _arrow;

    /// <summary>
    /// 矢印のX座標の移動距離
    /// </summary>
    [SerializeField]
    private Vector2 _moveValue = Vector2.zero;

    /// <summary>
    /// 矢印のX座標の移動回数
    /// </summary>
    [SerializeField]
    private int _moveMaxCount = 2;

    /// <summary>
    /// 動かす間隔
    /// </summary>
    [SerializeField]
    private float _delayTime;

    private Vector3 _startPosition = Vector3.zero;

    private bool _isInited;

    private bool _isPlay;

    private float _nextMoveTime;

    private int _moveCount;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        this._startPosition = this._arrow.localPosition;

        this._moveCount = 0;
        this._isPlay = false;
        // The first step is timed from this first Init; Play and Stop leave this time and the step
        // count as they are.
        this._nextMoveTime = Time.realtimeSinceStartup + this._delayTime;
        this._isInited = true;
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        if (!this._isInited)
        {
            this.Init();
        }
        this.gameObject.SetActive(true);
        this._arrow.localPosition = this._startPosition;
        this._isPlay = true;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        if (this._isPlay)
        {
            this._isPlay = false;
            this._arrow.localPosition = this._startPosition;
        }
    }

    private void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the arrow keeps moving while game time
        // is paused.
        if (this._isPlay && Time.realtimeSinceStartup > this._nextMoveTime)
        {
            this._moveCount++;
            this._arrow.localPosition = this._startPosition + new Vector3(this._moveValue.x * this._moveCount, this._moveValue.y * this._moveCount, 0);
            this._nextMoveTime = Time.realtimeSinceStartup + this._delayTime;

            // Example with _moveMaxCount 2 and _moveValue (10, 0): the arrow shows offsets +10 and
            // +20, then count 3 is reset in the same frame, so the cycle is start, +10, +20, each
            // shown for one interval.
            if (this._moveCount > this._moveMaxCount)
            {
                this._moveCount = 0;
                this._arrow.localPosition = this._startPosition;
            }
        }
    }
}
