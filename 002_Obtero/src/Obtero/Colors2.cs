using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Obtero
{
    /// <summary>
    /// ２色のグラデション用Color
    /// </summary>
    public struct Colors2
    {
        /// <summary>
        /// Both colors are public fields; as a struct, each copy carries its own pair, so changing
        /// one copy leaves others unchanged.
        /// </summary>
        public Color a, b;
        /**
        * @brief    コンストラクタ
        * @param    (@a) 1色目
        * @param    (@b) 2色目
        **/
        public Colors2(Color a, Color b)
        {
            this.a = a;
            this.b = b;
        }
        /**
        * @brief    コンストラクタ
        * @param    (@a) 1色目
        * @param    (@b) 2色目
        **/
        public Colors2(string a, string b)
        {
            // Both strings go through StringExt.ToColor, so each must be in whatever format that
            // parser accepts.
            this.a = StringExt.ToColor(a);
            this.b = StringExt.ToColor(b);
        }
    }
}
