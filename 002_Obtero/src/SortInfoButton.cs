/*
 * Shows a sort setting as two sprites, one for the sort type and one for the order, each named
 * with the button's color suffix appended.
 */
using UnityEngine;
using Obtero;

public class SortInfoButton : MonoBehaviour
{
    [SerializeField] private UISprite _background;
    [SerializeField] private UISprite _sortType;
    [SerializeField] private UISprite _sortOrder;

    [SerializeField] private SpriteNameUtil.ColorType _colorType;

    private string _defaultBackgroundSpriteName = string.Empty;

    public void SetSprite(SortUtil.SortInfo sortInfo)
    {
        // The background's sprite name is captured only on the first call where the cached value
        // is still empty.
        if (string.IsNullOrEmpty(_defaultBackgroundSpriteName) && _background != null)
        {
            _defaultBackgroundSpriteName = _background.spriteName;
        }

        var colorSuffix = SpriteNameUtil.GetColorSuffix(_colorType);

        var sortTypeSpriteName = SpriteNameUtil.GetSortTypeSpriteName(sortInfo.type);
        _sortType.spriteName = sortTypeSpriteName + colorSuffix;
        _sortType.MakePixelPerfect();

        // An order with no sprite gives an empty base, so the name is just the color suffix.
        _sortOrder.spriteName = GetOrderSpriteName(sortInfo.order) + colorSuffix;
        _sortOrder.MakePixelPerfect();
    }

    private string GetOrderSpriteName(Const.SortOrder sortOrder)
    {
        switch (sortOrder)
        {
            case Const.SortOrder.Ascending:
                return "arr_ascend";

            case Const.SortOrder.Descending:
                return "arr_descend";

            default:
                return string.Empty;
        }
    }
}
