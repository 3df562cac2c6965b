/*
 * Builds a slash-separated path from the root down to a transform by walking its parents and then
 * reversing, as in "/Root/Panel/Button"; a null transform gives an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TransformUtil
{
    public static string GetHierarchyPath(Transform trans)
    {
        if (trans == null)
        {
            return string.Empty;
        }

        List<string> paths = new List<string>();
        paths.Add(trans.name);

        Transform parent = trans.parent;
        while (parent != null)
        {
            paths.Add(parent.name);
            parent = parent.parent;
        }
        paths.Reverse();

        return "/" + string.Join("/", paths.ToArray());
    }
}
