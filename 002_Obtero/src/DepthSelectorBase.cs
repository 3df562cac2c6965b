/*
 * Keeps each level of a transform tree as an ordered list of DepthSelectorChild components, whose
 * positions become their depth numbers. Setup and Refresh gather the transform's direct children,
 * attach a DepthSelectorChild where one is missing, and append the unlisted ones after the
 * surviving entries. Both then recurse into every entry; Refresh also renumbers the entries and
 * writes a "[DEPTH:nn] " name prefix. Replace swaps two entries. The callback given to Setup is
 * stored and fired after Refresh and Replace, and Clear undoes the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class DepthSelectorBase : MonoBehaviour
{

    public int depth = 0;
    /// <summary>
    /// -10000 means no widget depth is known yet; uDepth then scans the subtree.
    /// </summary>
    int _uDepth = -10000;
    Action replaced;
    [HideInInspector]
    public List<DepthSelectorChild> children = new List<DepthSelectorChild>();
    [HideInInspector]
    public bool isBlank = false;

    public int uDepth
    {
        get
        {
            // The scan repeats on every read while nothing above -10000 is found, and is skipped
            // once a depth is set.
            if (_uDepth == -10000)
            {
                foreach (DepthSelectorChild child in children)
                {
                    if (child.uDepth > _uDepth)
                    {
                        _uDepth = child.uDepth;
                    }
                }
            }
            return _uDepth;
        }
    }

    public virtual void Setup(Action rep = null)
    {
        if (rep != null)
            replaced = rep;

        var u = GetComponent<UIWidget>();
        if (u != null)
        {
            _uDepth = u.depth;
        }

        // New children must be found before children is rebuilt, since the search compares against
        // the current list.
        List<DepthSelectorChild> found = NewObjects();
        children = SortObjects();
        children.AddRange(found);
        for (int i = 0; i < children.Count; i++)
        {
            children[i].Setup(rep);
        }
    }

    public virtual void Refresh()
    {
        List<DepthSelectorChild> NewObject = NewObjects();

        List<DepthSelectorChild> SortedObject = SortObjects();
        children = SortedObject;
        for (int i = 0; i < NewObject.Count; i++)
        {
            children.Add(NewObject[i]);
        }
        for (int i = 0; i < children.Count; i++)
        {
            children[i].Setup(replaced);
            children[i].depth = i;
            children[i].Refresh();
            children[i].SetName();
        }

        if(replaced == null )
        { 
            Debug.Log(name);
        }

        if (replaced != null)
        {
            replaced();
        }
    }

    private List<DepthSelectorChild> NewObjects()
    {
        List<DepthSelectorChild> NewObject = new List<DepthSelectorChild>();

        foreach (Transform t in transform)
        {
            var w = t.GetComponent<UIWidget>();
            if (w != null && w.depth > _uDepth)
            {
                _uDepth = w.depth;
            }

            var scb = t.GetComponent<DepthSelectorChild>();
            if (scb == null)
            {
                scb = t.gameObject.AddComponent<DepthSelectorChild>();
                NewObject.Add(scb);
            }
            else
            {
                // isNew is set when the component is already listed, so only unlisted ones are
                // returned.
                bool isNew = false;
                foreach (DepthSelectorChild child in children)
                {
                    if (child == scb)
                    {
                        isNew = true;
                    }
                }
                if (!isNew)
                {
                    NewObject.Add(scb);
                }
            }
        }

        return NewObject;
    }

    List<DepthSelectorChild> SortObjects()
    {
        // Drops entries whose objects were destroyed, keeping the order of the rest.
        List<DepthSelectorChild> SortObject = new List<DepthSelectorChild>();
        for (int i = 0; i < children.Count; i++)
        {
            if (children[i] != null)
            {
                SortObject.Add(children[i]);
            }
        }

        return SortObject;

    }

    public void SetName()
    {
        var tag = depth.ToString();
        // Depth is padded to two digits, e.g. 3 gives "[DEPTH:03] ", so the regex can find and
        // replace the prefix later.
        if (depth.ToString().Length == 1)
        {
            tag = "0" + depth.ToString();
        }

        var reg = new Regex("\\[DEPTH:([0-9]{2})] ");
        if (name.Contains("[DEPTH"))
        {
            name = reg.Replace(name, "[DEPTH:" + tag + "] ");
        }
        else
        {
            name = "[DEPTH:" + tag + "] " + name;
        }
    }

    public virtual void Replace(int a, int b)
    {
        // When b is outside the list, nothing is swapped and no callback fires.
        if (b < children.Count && b >= 0)
        {
            DepthSelectorChild r = children[a];
            children[a] = children[b];
            children[b] = r;

            for (int i = 0; i < children.Count; i++)
            {
                children[i].depth = i;
                children[i].SetName();
            }

            if (replaced != null)
            {
                replaced();
            }
        }
    }

    public void Clear()
    {
        foreach (DepthSelectorChild child in children)
        {
            child.Clear();
        }

        Regex reg = new Regex("\\[DEPTH:([0-9]{2})] ");
        name = reg.Replace(name, String.Empty);

        // Children are cleared and the prefix is stripped before this component is removed at
        // once.
        DestroyImmediate(this);

    }

}
