/*
 * Styles a pulldown label for its unselected or selected state by switching its colour and, when
 * asked, its font size.
 */
using UnityEngine;

/// <summary>
/// スカウトアピールのプルダウンで色と大きさ調整使ってる
/// </summary>
public class ScoutPulldownUtil
{
    private const int SIZE_NONE = 24;
    private const int SIZE_SELECT = 28;

    /// <summary>
    /// Both colours are looked up by name once, when the class is first initialised, and reused on
    /// every call.
    /// </summary>
    private static readonly Color _noneColor = ColorSelector.GetColorByName("txt_pull_down_non_select");
    private static readonly Color _selectColor = ColorSelector.GetColorByName("txt_pull_down_select");

    public static void SetPulldownLabelColor(PullDownList pullDown, bool isNone, bool withSizeChange = false)
    {
        pullDown.label.color = isNone ? _noneColor : _selectColor;

        if (withSizeChange)
        {
            var bfl = pullDown.label.GetComponent<BitmapFontLabelSupporter>();
            int size = isNone ? SIZE_NONE : SIZE_SELECT;
            // A label with a BitmapFontLabelSupporter gets the size through SetPixel, and a plain
            // label gets fontSize directly; for example, isNone true gives 24 and false gives 28.
            if (bfl == null)
            {
                pullDown.label.fontSize = size;
            }
            else
            {
                bfl.SetPixel(size);
            }
        }
    }
}
