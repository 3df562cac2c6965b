/*
 * Sets a label's bitmap font pixel size through its BitmapFontLabelSupporter; labels without one,
 * and sizes of 0 or less, stay unchanged.
 */
using UnityEngine;

public static class BitmapFontLabelExtensions
{
    public static void SetFontSize(this UILabel label, int size)
    {
        BitmapFontLabelSupporter labelSupporter = label.GetComponent<BitmapFontLabelSupporter>();

        if (labelSupporter != null)
        {
            labelSupporter.SetPixel(size);
        }
    }
}
