/*
 * Common contract for ad layout builders, reduced to a single Build call that returns a string.
 */
namespace NendUnityPlugin.Layout
{
    public interface NendAdLayoutBuilder
    {
        /// <summary>
        /// 設定した値で、レイアウト用JSON文字列を作成し返却する
        /// </summary>
        /// <returns>レイアウト用JSON文字列</returns>
        string Build();
    }
}
