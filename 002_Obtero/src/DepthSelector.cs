/*
 * Turns the DepthSelectorBase tree into NGUI widget depths. Setup builds the tree, sorts each
 * level by its highest widget depth and renumbers it. Refresh then walks the leaves in order and
 * hands out consecutive widget depths, starting at this selector's depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DepthSelector : DepthSelectorBase
{

    static Comparison<DepthSelectorChild> _compareByDepth = ( a, b) =>
    {
        return a.uDepth - b.uDepth;
    };
    int depthCount = 0;

    public override void Setup(Action rep = null)
    {
        base.Setup(rep);

        ConvertDepth(children);
        Refresh();
    }

    public override void Replace(int a, int b)
    {
        base.Replace(a, b);
    }

    public override void Refresh()
    {
        base.Refresh();

        Replaced();
    }

    public void Replaced()
    {
        depthCount = 0;
        DepthSetting(children);
    }

    void ConvertDepth(List<DepthSelectorChild> list)
    {
        list.Sort(_compareByDepth);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].depth = i;
            ConvertDepth(list[i].children);
        }
    }

    void DepthSetting(List<DepthSelectorChild> list)
    {
        foreach (DepthSelectorChild child in list)
        {
            if (child.children.Count == 0)
            {
                var w = child.GetComponent<UIWidget>();
                if (w != null)
                {
                    // Blank leaves take a slot without a widget: with depth 10 and leaves widget,
                    // blank, widget, the widgets get 10 and 12. Leaves with neither a widget nor
                    // the blank flag take no slot.
                    w.depth = depth + depthCount;
                    depthCount++;
                }
                else if (child.isBlank)
                {
                    depthCount++;
                }
            }
            else
            {
                DepthSetting(child.children);
            }
        }
    }

}
