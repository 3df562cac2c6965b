/*
 * Runs a set of falling objects toward a target icon. Play resets the counters and starts a
 * coroutine that launches each object in turn. Every hit fires the hit callback, and the
 * completion callback fires once the hit count reaches the number launched. Setting fallType
 * pushes the type to every child object.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

/// <summary>
/// 落下系演出セットコンポーネント
/// </summary>
public class PracticeFallContainerObject : BaseScript
{
    #region Public Member
    public delegate void OnCompleteDelegate();
    public delegate void OnHitToIconDelegate();

    public PracticeFallObject.FallType fallType
    {
        get { return _fallType; }
        set
        {
            _fallType = value;

            foreach (PracticeFallObject targetFall in _practiceFallObjects)
            {
                targetFall.fallType = _fallType;
            }
        }
    }

    /// <summary>
    /// 演出実行
    /// </summary>
    /// <param name="target">目標となるアイコンTransform</param>
    /// <param name="completeCallback">全アニメーション完了コールバック</param>
    public void Play(Transform target, OnHitToIconDelegate hitCallback, OnCompleteDelegate completeCallback)
    {
        // as the prefab filled: its coin
        if (_practiceFallObjects.Length == 0) _practiceFallObjects = new[] { NGUITools.AddChild(gameObject, Resources.Load<GameObject>("PracticeFallObject")).GetComponent<PracticeFallObject>() };
        // Reset on each play so counts from an earlier run do not carry into this one.
        _completedCount = 0;
        _amount = _practiceFallObjects.Length;

        _target = target;
        _hitToIconCallback = hitCallback;
        _completeCallback = completeCallback;

        StartCoroutine(CoPlayAnimation());
    }

    public override void Init()
    {
        base.Init();

        // Every child is hidden so none of them shows before Play.
        foreach (PracticeFallObject targetFall in _practiceFallObjects)
        {
            targetFall.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Member Variable
    PracticeFallObject.FallType _fallType;
    OnCompleteDelegate _completeCallback;
    OnHitToIconDelegate _hitToIconCallback;
    int _completedCount;
    Transform _target;
    int _amount;

    [SerializeField]
    PracticeFallObject[] _practiceFallObjects;
    #endregion

    #region Private Method
    IEnumerator CoPlayAnimation()
    {
        // Waits one frame, so the first object launches on the next frame.
        yield return null;

        for (int i = 0; i < _amount; i++)
        {
            PracticeFallObject fallObject = _practiceFallObjects[i];
            fallObject.Play(_target, AnimationCompleted);

            // A 0.01-second gap between launches staggers the falls.
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// 個別アニメーション完了時
    /// </summary>
    void AnimationCompleted()
    {
        // For example, with three objects the hit callback runs three times and the completion
        // callback runs once, on the third hit.
        _completedCount++;
        if (_hitToIconCallback != null)
        {
            _hitToIconCallback();
        }
        
        // 全アニメーション完了時にコールバック
        if (_completedCount >= _amount
            && _completeCallback != null)
        {
            _completeCallback();
        }
    }
    #endregion
}
