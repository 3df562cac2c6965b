/*
 * Chooses a font size or scale for a UILabel from the length of its text, using thresholds in
 * sizeList. When no threshold fits, it falls back to the values captured at the first Init. Sizes
 * go to the label's fontSize, or to BitmapFontLabelSupporter's pixel size when that component is
 * present. SetSize runs when called, or in LateUpdate whenever the text changes if isUpdateOnPlay
 * is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FontSizeParam
{
    /// <summary>
    /// The entry applies when the text length is below this value.
    /// </summary>
    public int lessThanTextLength;
    public int size;
    public Vector3 scale = Vector3.one;
}

// 単体だけで使わないでください、必ずManagerから呼び出してください
[RequireComponent(typeof(UILabel))]
public class LabelFontResizer : MonoBehaviour
{
    public enum ResizeType
    {
        FontSize,
        Scale,
    }

    public ResizeType resizeType;
    public List<FontSizeParam> sizeList;
    public bool isUpdateOnPlay;

    public UILabel label { get; private set; }
    public int defaultFontSize { get; private set; }
    public Vector3 defaultFontScale { get; private set; }
    public string text { get; private set; }
    public bool isInit { get; private set; }

    void Awake ()
	{
        Init();
	}

    private void Init()
    {
        if (isInit)
            return;

        label = GetComponent<UILabel>();
        isInit = true;

        // The default is taken once, from the bitmap supporter's pixel size if there is one.
        var bitmapFontSupporter = label.GetComponent<BitmapFontLabelSupporter>();
        if (bitmapFontSupporter == null)
        {
            defaultFontSize = label.fontSize;
        }
        else
        {
            defaultFontSize = bitmapFontSupporter.pixel;
        }
        defaultFontScale = label.transform.localScale;
    }

    void LateUpdate()
    {
        if (isUpdateOnPlay && label.text != text)
        {
            text = label.text;
            SetSize();
        }
    }

    [ContextMenu("Sort Params")]
    public void SortParams()
    {
        if (sizeList == null || sizeList.Count < 2)
            return;

        // Descending order lets the loop in SetSize walk from the largest threshold to the
        // smallest.
        sizeList.Sort((a, b) =>
        {
            return b.lessThanTextLength - a.lessThanTextLength;
        });
    }

    public void SetSize()
    {
        if (sizeList == null)
            return;

        // SetSize may run before Awake, so Init is called here too.
        Init();

        FontSizeParam param = null;
        int length = 0;
        if (label.text != null)
        {
            length = label.text.Length;
        }

        SortParams();

        // Keeps the smallest threshold still above the length. With thresholds 20 and 10 (sizes 24
        // and 30): length 8 gives 30, length 15 gives 24, and length 25 matches none and restores
        // the default.
        foreach (var setting in sizeList)
        {
            if (length < setting.lessThanTextLength)
            {
                param = setting;
            }
            else
            {
                break;
            }
        }

        if (param != null)
        {
            switch (resizeType)
            {
                case ResizeType.FontSize:
                    SetLabelSize(param.size);
                    break;
                case ResizeType.Scale:
                    label.transform.localScale = param.scale;
                    break;
            }
        }
        else
        {
            // 恢复默认
            switch (resizeType)
            {
                case ResizeType.FontSize:
                    SetLabelSize(defaultFontSize);
                    break;
                case ResizeType.Scale:
                    label.transform.localScale = defaultFontScale;
                    break;
            }
        }
    }

    private void SetLabelSize(int size)
    {
        var bitmapFontSupporter = label.GetComponent<BitmapFontLabelSupporter>();
        if (bitmapFontSupporter == null)
        {
            label.fontSize = size;
        }
        else
        {
            bitmapFontSupporter.SetPixel(size);
        }
    }
}
