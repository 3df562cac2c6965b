/*
 * Adds a ToColor extension that turns a hex color string into a Unity Color through
 * ColorUtil.HexToColor.
 */
using System;
using Beltelio.Util;
using Object = UnityEngine.Object;
using Sprite = UnityEngine.Sprite;
using Texture = UnityEngine.Texture;
using UnityEngine;

namespace Obtero
{
    public static class StringExt
    {
        public static Color ToColor(this string self)
        {
            return ColorUtil.HexToColor(self);
        }
    }
}
