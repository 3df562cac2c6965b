/*
 * Lays out incentive items in a horizontal strip: earlier ones on the left marked as got, the
 * current one large at the center, and later ones on the right. Setup builds one item per product
 * from the previous, got and next lists in that order. Each step calls CoGetIncentive to stamp the
 * centered item and advance, then CoSlide to move the next item to the center. Show and Hide open
 * and close the strip by tweening the clip height.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;
using Beltelio.Util;

public class MiniGameResultIncentiveView : BaseScript
{
    [SerializeField]
    Transform _itemListContainer;

    [SerializeField]
    UIPanel _itemListPanel;

    [SerializeField]
    MiniGameResultIncentiveViewItem _itemPrefab;

    /// <summary>
    /// Index into _itemList of the centered item; CoGetIncentive moves it forward by one.
    /// </summary>
    int _currentIndex;
    List<MiniGameResultIncentiveViewItem> _itemList;
    List<MiniGameResultController.GotItemParam> _prevList;
    List<MiniGameResultController.GotItemParam> _getList;
    List<MiniGameResultController.GotItemParam> _nextList;

    readonly float _smallScale = 0.3f;
    readonly float _largeScale = 0.58f;
    readonly int _itemIconWidth = 186;
    float _panelHeight;
    int _offsetX = 10;
    
    /// <summary>
    /// Show and Hide tween this property by its name, so renaming it breaks them. The setter writes
    /// the height into the clip range's fourth component.
    /// </summary>
    public float panelHeight
    {
        get { return _panelHeight; }
        set
        {
            _panelHeight = value;
            _itemListPanel.clipRange = new Vector4(_itemListPanel.clipRange.x, _itemListPanel.clipRange.y, _itemListPanel.clipRange.z, _panelHeight);
        }
    }

    public void Setup(Vector3 centerPosition, List<MiniGameResultController.GotItemParam> prevList, List<MiniGameResultController.GotItemParam> getList, List<MiniGameResultController.GotItemParam> nextList)
    {
        _prevList = prevList;
        _getList = getList;
        _nextList = nextList;
        
        transform.position = centerPosition;
        _itemList = new List<MiniGameResultIncentiveViewItem>();
        
        // The returned count of previous products becomes the center index. For example, 2
        // previous products and 1 got product put the got item at index 2.
        var index = SetupItem(_prevList);
        SetupItem(_getList);
        SetupItem(_nextList);
        _currentIndex = index;

        // Items start small, at the origin and not got; the center item is then enlarged.
        for (var i = 0; i < _itemList.Count; i++)
        {
            _itemList[i].transform.localScale = new Vector3(_smallScale, _smallScale, 1f);
            _itemList[i].transform.localPosition = Vector3.zero;
            _itemList[i].isGot = false;
        }
        _itemList[_currentIndex].transform.localScale = new Vector3(_largeScale, _largeScale, 1f);

        // The strip starts closed until Show is called.
        panelHeight = 0f;

        var prevPositions = SetItemPosition(_currentIndex, true);
        var nextPositions = SetItemPosition(_currentIndex, false);
        for (var i = 0; i < _currentIndex; i++)
        {
            _itemList[i].transform.localPosition = prevPositions[i];
            _itemList[i].isGot = true;
        }
        for (var i = _currentIndex + 1; i < _itemList.Count; i++)
        {
            _itemList[i].transform.localPosition = nextPositions[i - (_currentIndex + 1)];
        }
    }

    /// <summary>
    /// Stamps the centered item and waits for the stamp, then advances the index so that CoSlide
    /// centers the following item.
    /// </summary>
    public IEnumerator CoGetIncentive()
    {
        yield return StartCoroutine(_itemList[_currentIndex].CoGet());
        _currentIndex++;
    }
    /// <summary>
    /// The layout is recomputed for the new index, so items left of it shrink and shift left, and
    /// the item now at the index grows into the center.
    /// </summary>
    public IEnumerator CoSlide()
    {
        
        var prevPositions = SetItemPosition(_currentIndex, true);
        var nextPositions = SetItemPosition(_currentIndex, false);

        var largeScale = new Vector3(_largeScale, _largeScale, 1f);
        var smallScale = new Vector3(_smallScale, _smallScale, 1f);
        var tweener = HOTween.To(_itemList[_currentIndex].transform, 0.3f, new TweenParms()
            .Prop("localPosition", Vector3.zero)
            .Prop("localScale", largeScale)
            .Ease(EaseType.EaseInOutSine));

        for (var i = 0; i < _currentIndex; i++)
        {
            HOTween.To(_itemList[i].transform, 0.3f, new TweenParms()
                .Prop("localPosition", prevPositions[i])
                .Prop("localScale", smallScale)
                .Ease(EaseType.EaseInOutSine));
        }

        for (var i = _currentIndex + 1; i < _itemList.Count; i++)
        {
            var index = (i - (_currentIndex + 1) < _itemList.Count - 1) ? i - (_currentIndex + 1) : _itemList.Count - 1;
            HOTween.To(_itemList[i].transform, 0.3f, new TweenParms()
                .Prop("localPosition", nextPositions[index])
                .Prop("localScale", smallScale)
                .Ease(EaseType.EaseInOutSine));
        }
        
        // Only the center tween is awaited; all tweens here last 0.3s, so the others end together
        // with it.
        while (!tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
    }
    
    /// <summary>
    /// Builds one view per product rather than per param, and returns how many it added.
    /// </summary>
    int SetupItem(List<MiniGameResultController.GotItemParam> list)
    {
        var n = 0;
        for (var i = 0; i < list.Count; i++)
        {
            var gotItemParam = list[i];
            for (var j = 0; j < gotItemParam.products.Count; j++)
            {
                var itemView = ObjectUtil.CloneGameObject<MiniGameResultIncentiveViewItem>(_itemPrefab, _itemListContainer);
                itemView.Setup(gotItemParam.products[j]);
                _itemList.Add(itemView);
                n++;
            }
        }
        return n;
    }
    
    /// <summary>
    /// With small = 0.3 × 186 = 55.8 and large = 0.58 × 186 = 107.88, the nearest neighbor sits at
    /// 53.94 + 27.9 + 10 = 91.84 from the center, and each further item adds 55.8 + 10 = 65.8,
    /// giving 157.64 and so on. Previous items use the same offsets mirrored to negative x.
    /// </summary>
    List<Vector3> SetItemPosition(int index, bool isPrev)
    {
        var smallScaleIconSize = _smallScale * _itemIconWidth;
        var largeScaleIconSize = _largeScale * _itemIconWidth;
        var positions = new List<Vector3>();
        if (isPrev)
        {
            for (var i = 0; i < index; i++)
            {
                var x = -((index - 1 - i) * (smallScaleIconSize + _offsetX) + largeScaleIconSize / 2f + smallScaleIconSize / 2f + _offsetX);
                positions.Add(new Vector3(x, 0f, 0f));
            }
        }
        else
        {
            for (var i = index + 1; i < _itemList.Count; i++)
            {
                var x = (i - (index + 1)) * (smallScaleIconSize + _offsetX) + largeScaleIconSize / 2f + smallScaleIconSize / 2f + _offsetX;
                positions.Add(new Vector3(x, 0f, 0f));
            }
        }
        return positions;
    }


    /// <summary>
    /// 200 is the open clip height; Hide returns it to 0.
    /// </summary>
    public void Show()
    {
        HOTween.To(this, 0.3f, new TweenParms()
        .Prop("panelHeight", 200)
        .Ease(EaseType.EaseInOutSine));
    }

    public void Hide()
    {
        HOTween.To(this, 0.3f, new TweenParms()
        .Prop("panelHeight", 0)
        .Ease(EaseType.EaseInOutSine));
    }
}
