/*
 * Shows dropped goods one by one, 0.1 seconds apart, on as many item slots as both the list and
 * the slot array allow; e.g. 5 items on 3 slots shows 3. It counts the slots still animating and
 * waits for all of them to report done. It then calls the completion callback and hands itself
 * back to the pooling manager.
 */
using Obtero.Common;
using Obtero.Models.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoodsDropAnimation : Beltelio.Scene.BaseScript
{
    public delegate void OnComplete();
    [SerializeField]
    private GoodsDropAnimationItem[] _goods;

    private IEnumerator _coShow;
    private OnComplete _onComplete;

    public void Show(List<UserCorpsDropItemData> items, OnComplete onComplete)
    {
        _onComplete = onComplete;
        if (_coShow != null) StopCoroutine(_coShow);
        _coShow = CoShow(items);
        StartCoroutine(_coShow);
    }

    private IEnumerator CoShow(List<UserCorpsDropItemData> items)
    {
        var showCount = 0;
        for (int i = 0, max = Mathf.Min(items.Count, _goods.Length); i < max; ++i)
        {
            _goods[i].gameObject.SetActive(true);
            showCount++;
            _goods[i].Show(items[i], () =>
            {
                // An item that is not found completes at once inside Show, so the count still
                // returns to zero.
                showCount--;
            });
            yield return new WaitForSeconds(0.1f);
        }


        while (showCount > 0)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(0.1f);

        if (_onComplete != null)
        {
            _onComplete();
        }

        Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject(this);
    }
}
