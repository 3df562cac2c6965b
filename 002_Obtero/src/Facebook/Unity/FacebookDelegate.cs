/*
 * Callback delegate types: a generic one for IResult values, plus Unity-visibility and init
 * notifications.
 */
namespace Facebook.Unity
{
    /// <summary>
    /// Generalized callback delegate.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void InitDelegate();
}
