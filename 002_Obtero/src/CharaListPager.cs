/*
 * A grid pager for the character list that fixes the page size before base setup, resets its arrow
 * tweens whenever the pager buttons update, and chooses when the page indicator is shown.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

public class CharaListPager : DTFGridPager
{
    public enum ShowCondition
    {
        None,
        OnlyIfNeeded,
        Always,
    }

    [SerializeField]
    private TweenPosition _leftTween;
    [SerializeField]
    private TweenPosition _rightTween;

    public ShowCondition showPagerIcon = ShowCondition.OnlyIfNeeded;

    // The scene file's pager showed six characters a page, each a CharaListPagerItem.
    protected override DTFGridItemBase prefab { get { return Resources.Load<CharaListPagerItem>("CharaListPagerItem"); } }

    public override void Awake()
    {
        // Set before base.Awake so the base class sees the page size during its own setup.
        _showCount = 6;
        base.Awake();
    }

    protected override void UpdatePagerButton()
    {
        base.UpdatePagerButton();

        if (_leftTween != null)
        {
            _leftTween.Reset();
        }
        if (_rightTween != null)
        {
            _rightTween.Reset();
        }
    }

    protected override void UpdatePagerIcon()
    {
        base.UpdatePagerIcon();

        if (_ballTable != null)
        {
            switch (showPagerIcon)
            {
                case ShowCondition.None:
                    _ballTable.gameObject.SetActive(false);
                    break;

                case ShowCondition.OnlyIfNeeded:
                    // Shown only when the items exceed one page: 7 items with a _showCount of 6
                    // show it, and 6 items hide it.
                    _ballTable.gameObject.SetActive(dataList.Count > _showCount);
                    break;

                case ShowCondition.Always:
                    _ballTable.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
