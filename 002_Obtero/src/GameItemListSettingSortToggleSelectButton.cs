/*
 * Pairs a toggle button with one sort type: SetUp colors the button and stores a callback, and a
 * tap reports this button's sort type to that callback, which the sort window uses to select that
 * type. isEnabled is write-only and passes through to the toggle, where disabled means selected.
 */
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// ゲームアイテム一覧ソート設定ボタン
/// </summary>
public class GameItemListSettingSortToggleSelectButton : MonoBehaviour
{
    public delegate void TapDelegate(SortType sortType);

    [SerializeField] 
    private ToggleSelectButton _toggleButton;

    [SerializeField] 
    protected SortType _sortType;
    private TapDelegate _onTap;

    public SortType sortType { get { return _sortType; } }

    public void SetUp(SpriteNameUtil.ColorType colorType, TapDelegate onTap)
    {
        _toggleButton.SetColor(colorType);
        _onTap = onTap;
    }

    public virtual void SetSortType(SortType sortType)
    {
        _sortType = sortType;
    }

    public void OnTapSortButton()
    {
        if (_onTap != null)
        {
            _onTap(_sortType);
        }
    }

    public bool isEnabled
    {
        set
        {
            _toggleButton.isEnabled = value;
        }
    }
}
