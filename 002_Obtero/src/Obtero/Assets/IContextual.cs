/*
 * Pairs a reference-type value with an asset loading IContext, both read-only.
 */
using Beltelio.Assets;

namespace Obtero.Assets
{
    /// <summary>
    /// AssetBundle情報保持と破棄機能を提供するクラス
    /// </summary>
    interface IContextual<T> where T : class
    {
        IContext Context { get; }
        T Value { get; }
    }
}
