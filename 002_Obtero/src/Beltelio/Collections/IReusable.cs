namespace Beltelio.Collections
{
    /// <summary>
    /// Object whose cleanup and reset are two separate calls, Cleanup and Reset.
    /// </summary>
    public interface IReusable
    {
        void Cleanup();
        void Reset();
    }
}
